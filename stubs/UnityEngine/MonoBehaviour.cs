// Stand-in for Unity's MonoBehaviour: a script. The host calls its Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnGUI, OnDisable and OnDestroy (public or private) in Unity's order; messages, Invoke and
// StartCoroutine by name find its methods by reflection. An exception in a script is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken;   // Awake was called
		internal bool live;     // OnEnable was called, OnDisable not since
		internal bool started;  // Start was called

		public static void print(object message) { Debug.Log(message); }

		// Awake once, then OnEnable if enabled: the object has just become active in the hierarchy.
		internal void Wake()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
			if (enabledField && !destroyed && go.activeInHierarchy) SetLive(true);
		}

		internal void SetLive(bool value)
		{
			if (live == value) return;
			live = value;
			Call(value ? "OnEnable" : "OnDisable");
		}

		// ---- messages ----

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		// The script's methods of that name with no parameter [0] and with one [1], the most derived first.
		static MethodInfo[] Find(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition) found[n] = m;
				}
			}
			byName[name] = found;
			return found;
		}

		internal bool Call(string name) { return Call(name, null, false); }

		// Calls the method with the value (or, if it takes none, without); a returned IEnumerator runs as a coroutine.
		internal bool Call(string name, object value, bool hasValue)
		{
			MethodInfo[] found = Find(GetType(), name);
			MethodInfo m = hasValue && found[1] != null ? found[1] : found[0];
			if (m == null) return false;
			object result = Host.Run(() => m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null));
			IEnumerator routine = result as IEnumerator;
			if (routine != null) StartCoroutine(routine, name);
			return true;
		}

		// ---- Invoke ----

		sealed class Invocation
		{
			public MonoBehaviour target;
			public string name;
			public double time;
			public float repeat;
		}

		static readonly List<Invocation> invocations = new List<Invocation>();

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { target = this, name = methodName, time = Time.timeNow + time, repeat = repeatRate });
		}

		public void CancelInvoke() { invocations.RemoveAll(i => ReferenceEquals(i.target, this)); }

		public void CancelInvoke(string methodName) { invocations.RemoveAll(i => ReferenceEquals(i.target, this) && i.name == methodName); }

		// The invocations that are due, each at most once this frame.
		internal static void RunInvokes()
		{
			foreach (Invocation i in invocations.ToArray())
			{
				if (!invocations.Contains(i) || i.time > Time.timeNow) continue;
				if (i.repeat > 0f) i.time += i.repeat;
				else invocations.Remove(i);
				if (!i.target) continue;
				if (Find(i.target.GetType(), i.name)[0] == null)
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.name + " couldn't be called.");
				else i.target.Call(i.name);
			}
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutine(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null, false); }

		public Coroutine StartCoroutine(string methodName, object value) { return StartCoroutine(methodName, value, true); }

		Coroutine StartCoroutine(string methodName, object value, bool hasValue)
		{
			MethodInfo[] found = Find(GetType(), methodName);
			MethodInfo m = hasValue && found[1] != null ? found[1] : found[0];
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Host.Run(() => m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null)) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine, methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { StopCoroutines(this, methodName); }

		public void StopAllCoroutines() { StopCoroutines(this, null); }

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in Coroutine.running.ToArray())
				if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName)) c.Finish();
		}

		// The script is gone: no more invocations or coroutines for it.
		internal static void Forget(MonoBehaviour script)
		{
			if (ReferenceEquals(script, null)) return;
			invocations.RemoveAll(i => ReferenceEquals(i.target, script));
			StopCoroutines(script, null);
		}

		internal static void Clear()
		{
			invocations.Clear();
			Coroutine.running.Clear();
		}
	}
}
