// Stand-in for Unity's Resources: Load returns the asset the host registered under that path
// (Host.RegisterResource), or null.
using System;

namespace UnityEngine
{
	public sealed class Resources
	{
		public static Object Load(string path)
		{
			Object asset;
			return Host.resources.TryGetValue(path, out asset) ? asset : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}
}
