// Stand-in for Unity's editor attributes HideInInspector and ContextMenu (no editor here: they only mark code), and
// for the namespaces UnityEngine.SocialPlatforms and UnityEngine.SocialPlatforms.GameCenter, which the game imports
// without using a type from them.
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { menuItem = name; }

		public readonly string menuItem;
	}
}

namespace UnityEngine.SocialPlatforms
{
	interface INamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	interface INamespaceMarker { }
}
