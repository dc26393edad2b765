// Stand-in for the Unity player loop, the part of the engine that runs the game's scripts. Not a Unity API: the
// example and the tests use it to make a world, register scenes and resources, and run frames at a fixed frame time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int pendingScene = -1;
		static AsyncOperation pendingOperation;
		static bool inFrame;
		static bool quitSent;

		// Seconds of game time per frame.
		public static float frameTime = 1f / 30f;

		// Set by Application.Quit.
		public static bool quit;

		// Every exception a script threw (each is also logged); the frame went on after it.
		public static readonly List<Exception> errors = new List<Exception>();

		// A fresh world: every object forgotten (no messages), no scenes or resources, time 0, PlayerPrefs read from
		// prefsFile (null: kept in memory only), Application.persistentDataPath and dataPath set to dataPath.
		public static void Reset(string prefsFile, string dataPath)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			resources.Clear();
			MonoBehaviour.Clear();
			pendingScene = -1;
			pendingOperation = null;
			quit = false;
			quitSent = false;
			errors.Clear();
			Application.loadedLevelField = 0;
			Application.loadedLevelNameField = "";
			Time.Reset();
			Input.Clear();
			PlayerPrefs.Load(prefsFile);
			if (dataPath != null)
			{
				Application.persistentDataPath = dataPath;
				Application.dataPath = dataPath;
			}
		}

		public static void RegisterScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = new KeyValuePair<string, Action>(name, build);
		}

		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

		public static void Frame()
		{
			inFrame = true;
			Time.BeginFrame(frameTime);
			Input.NextFrame();
			Start();
			while (Time.NextFixedStep())
			{
				foreach (MonoBehaviour mb in Scripts(true)) mb.Call("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.EndFixedSteps();
			Start();
			foreach (MonoBehaviour mb in Scripts(true)) mb.Call("Update");
			MonoBehaviour.RunInvokes();
			Coroutine.Resume(false);
			Animation.Step(Time.deltaTime);
			AudioSource.Step(Time.deltaTime);
			foreach (MonoBehaviour mb in Scripts(true)) mb.Call("LateUpdate");
			GUI.BeginPass();
			foreach (MonoBehaviour mb in Scripts(false)) mb.Call("OnGUI");
			GUI.EndPass();
			Coroutine.Resume(true);
			foreach (KeyValuePair<Object, double> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.timeNow) continue;
				destroyQueue.Remove(d);
				Object.DestroyNow(d.Key);
			}
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				AsyncOperation operation = pendingOperation;
				pendingScene = -1;
				pendingOperation = null;
				LoadScene(index, operation);
			}
			if (quit && !quitSent)
			{
				quitSent = true;
				foreach (MonoBehaviour mb in Scripts(false)) mb.Call("OnApplicationQuit");
			}
			inFrame = false;
		}

		// Start for every live script that has not had it yet, unless it or its object is already due to be destroyed.
		static void Start()
		{
			foreach (MonoBehaviour mb in Scripts(false))
			{
				if (mb.started || !mb.live || destroyQueue.Exists(d => d.Value <= Time.timeNow && (ReferenceEquals(d.Key, mb) || ReferenceEquals(d.Key, mb.gameObject)))) continue;
				mb.started = true;
				mb.Call("Start");
			}
		}

		// The live scripts (enabled, on objects active in the hierarchy), in creation order.
		static List<MonoBehaviour> Scripts(bool startedOnly)
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour mb in go.Scripts())
					if (mb.live && (mb.started || !startedOnly)) scripts.Add(mb);
			return scripts;
		}

		// The components of that type on objects active in the hierarchy, in creation order.
		internal static IEnumerable<Component> AllActive<T>()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (c is T) yield return c;
			}
		}

		// Inside a frame the load happens at its end; outside, at once.
		internal static void RequestScene(int index, AsyncOperation operation)
		{
			if (!scenes.ContainsKey(index))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!inFrame)
			{
				LoadScene(index, operation);
				return;
			}
			pendingScene = index;
			pendingOperation = operation;
		}

		// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene.
		static void LoadScene(int index, AsyncOperation operation)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentRaw == null && !go.keepOnLoad) Object.DestroyNow(go);
			KeyValuePair<string, Action> scene = scenes[index];
			Application.loadedLevelField = index;
			Application.loadedLevelNameField = scene.Key;
			Run(() => scene.Value());
			if (operation != null) operation.isDone = true;
		}

		internal static int SceneIndex(string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) return s.Key;
			return -1;
		}

		// Runs script code; an exception is logged and kept in errors instead of stopping the frame.
		internal static object Run(Func<object> code)
		{
			try
			{
				return code();
			}
			catch (Exception e)
			{
				while (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
				errors.Add(e);
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return null;
			}
		}

		internal static void Run(Action code) { Run(() => { code(); return null; }); }
	}
}
