// Stand-in for Unity's Application, scene part: the host registers a builder per build index and name
// (Host.RegisterScene); loading destroys every root object not kept by DontDestroyOnLoad, then runs the builder,
// at the end of the frame.
namespace UnityEngine
{
	public partial class Application
	{
		internal static int loadedLevelField;
		internal static string loadedLevelNameField = "";

		public static int loadedLevel { get { return loadedLevelField; } }
		public static string loadedLevelName { get { return loadedLevelNameField; } }

		public static void LoadLevel(int index) { Host.RequestScene(index, null); }

		public static void LoadLevel(string name) { Host.RequestScene(Host.SceneIndex(name), null); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation operation = new AsyncOperation();
			Host.RequestScene(index, operation);
			return operation;
		}

		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Host.SceneIndex(name)); }
	}
}
