// Stand-in for Unity's GameObject: a named holder of components with a Transform, active or not. Scripts of an
// object that is active in the hierarchy get Awake/OnEnable when they are added or when it becomes active, and
// OnDisable when it stops being active. Messages reach the scripts' methods by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool keepOnLoad;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			Attach(_transform);
			Host.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which logs an error for a layer
		/// outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Setting an undefined tag is accepted in this stub, unlike Unity, which throws for a tag
		/// not in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return activeSelfField; } }

		public bool activeInHierarchy
		{
			get { return activeSelfField && (_transform.parentRaw == null || _transform.parentRaw.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			ChangeActivation(this, () => activeSelfField = value);
		}

		// Runs change, then wakes, enables or disables the scripts of every object under root whose activeInHierarchy
		// changed. change == null: the objects are new, their scripts have had no message yet.
		internal static void ChangeActivation(GameObject root, Action change)
		{
			List<GameObject> all = root.Subtree();
			bool[] was = new bool[all.Count];
			if (change != null)
			{
				for (int i = 0; i < all.Count; i++) was[i] = all[i].activeInHierarchy;
				change();
			}
			for (int i = 0; i < all.Count; i++)
			{
				GameObject g = all[i];
				if (g.destroyed || g.activeInHierarchy == was[i]) continue;
				foreach (MonoBehaviour mb in g.Scripts())
				{
					if (was[i]) { mb.SetLive(false); MonoBehaviour.StopCoroutines(mb, null); }
					else mb.Wake();
				}
			}
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		internal List<GameObject> Subtree()
		{
			List<GameObject> all = new List<GameObject>();
			AddSubtree(all);
			return all;
		}

		void AddSubtree(List<GameObject> all)
		{
			all.Add(this);
			foreach (Transform child in _transform.children) child.gameObject.AddSubtree(all);
		}

		internal MonoBehaviour[] Scripts()
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (Component c in components)
				if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);
			return scripts.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) mb.Wake();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Subtree())
			{
				if (!g.activeInHierarchy) continue;
				Component c = g.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Subtree())
				if (includeInactive || g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 0); }

		public void SendMessageUpwards(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, -1); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, -1); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, -1); }

		public void BroadcastMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 1); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 1); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 1); }

		// direction 0: this object only, -1: this and its parents, 1: this and its children. Inactive objects get nothing.
		void Send(string methodName, object value, bool hasValue, SendMessageOptions options, int direction)
		{
			List<GameObject> targets;
			if (direction > 0) targets = Subtree();
			else
			{
				targets = new List<GameObject>();
				for (Transform t = _transform; t != null; t = direction < 0 ? t.parentRaw : null) targets.Add(t.gameObject);
			}
			bool received = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in g.Scripts())
					if (mb && mb.Call(methodName, value, hasValue)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// The first active object with this name; a name with '/' is a path of names (from a root when it starts with '/').
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && path[i] != "" && t.gameObject.name == path[i]) { t = t.parentRaw; i--; }
				if (i < 0 || (i == 0 && path[0] == "" && t == null)) return go;
			}
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
