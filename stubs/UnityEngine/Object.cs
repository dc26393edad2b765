// Stand-in for Unity's Object: the base of every engine object. A destroyed object compares equal to null and is
// false. Instantiate copies a GameObject with its whole hierarchy, components and field values (references into the
// copied hierarchy point into the copy); Destroy takes effect at the end of the frame (Host.Frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		string _name = "";
		internal bool destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : _name; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else _name = value; }
		}

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = !x, yNull = !y;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object)) return false;
			return this == (Object)o;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (component != null) go = component.gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (ReferenceEquals(go, null))
			{
				Object asset = (Object)MemberwiseCloneOf(original);
				map[original] = asset;
				CopyFields(original, asset, typeof(Object), map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject copy = Shell(go, null, map);
			copy.name = go.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
			{
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, typeof(Component), map);
			}
			GameObject.ChangeActivation(copy, null);
			return ReferenceEquals(go, original) ? copy : (Object)map[original];
		}

		// The copy of a GameObject and its children, with new components of the same types; no message is sent yet.
		static GameObject Shell(GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(original.name);
			go.activeSelfField = original.activeSelfField;
			go.layer = original.layer;
			go.tag = original.tag;
			Transform t = go.transform, o = original.transform;
			t.localPositionRaw = o.localPositionRaw;
			t.localRotationRaw = o.localRotationRaw;
			t.localScaleRaw = o.localScaleRaw;
			if (parent != null) t.Link(parent);
			map[original] = go;
			map[o] = t;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).enabledField = b.enabledField;
				go.Attach(n);
				map[c] = n;
			}
			foreach (Transform child in o.children)
				Shell(child.gameObject, t, map);
			return go;
		}

		// Copies the instance fields declared below 'stop' in the type chain.
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != null && type != stop && type != typeof(Object) && type != typeof(object); type = type.BaseType)
			{
				if (type == typeof(Behaviour) || type == typeof(MonoBehaviour)) continue;
				// Every instance field is copied, private ones without SerializeField included,
				// and a field holding an object of a non-serializable class from outside this
				// assembly keeps that same object. Unity copies only serialized fields, so on its
				// clones such fields hold their initial values instead.
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (NeedsCopy(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
					else f.SetValue(to, f.GetValue(from));
				}
			}
		}

		static readonly Dictionary<Type, bool> needsCopy = new Dictionary<Type, bool>();

		// False for values that can be shared as they are (numbers, strings, plain structs).
		static bool NeedsCopy(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer) return false;
			if (!t.IsValueType) return true;
			bool result;
			if (needsCopy.TryGetValue(t, out result)) return result;
			needsCopy[t] = false;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (NeedsCopy(f.FieldType)) result = true;
			needsCopy[t] = result;
			return result;
		}

		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static object MemberwiseCloneOf(object o) { return memberwiseClone.Invoke(o, null); }

		// Engine objects outside the copied hierarchy are shared; lists, arrays and serializable (or engine) objects are
		// copied deeply; anything else is shared.
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (!v.GetType().IsValueType && map.TryGetValue(v, out mapped)) return mapped;
			Type t = v.GetType();
			if (v is Object || !NeedsCopy(t) || v is Delegate || v is MemberInfo) return v;
			if (t.IsValueType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (NeedsCopy(f.FieldType)) f.SetValue(v, CopyValue(f.GetValue(v), map));
				return v;
			}
			if (t.IsArray)
			{
				Array a = (Array)((Array)v).Clone();
				map[v] = a;
				if (a.Rank == 1 && NeedsCopy(t.GetElementType()))
					for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(Object).Assembly) return v;
			object copy = MemberwiseCloneOf(v);
			map[v] = copy;
			for (Type type = t; type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (NeedsCopy(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(copy), map));
			}
			return copy;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj) Host.destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeNow + t));
		}

		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }

		// OnDisable then OnDestroy on the scripts, then the object (and its children) is gone.
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> all = go.Subtree();
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.Scripts()) mb.SetLive(false);
				foreach (GameObject g in all)
					foreach (MonoBehaviour mb in g.Scripts())
						if (mb.awoken) { mb.awoken = false; mb.Call("OnDestroy"); }
				foreach (GameObject g in all)
				{
					foreach (Component c in g.components) { c.destroyed = true; MonoBehaviour.Forget(c as MonoBehaviour); }
					g.destroyed = true;
					Host.objects.Remove(g);
				}
				go.transform.Link(null);
				return;
			}
			Component component = obj as Component;
			// Destroying a Transform silently does nothing in this stub. Unity also leaves the
			// Transform in place, but it logs an error that destroying the transform component is
			// not allowed.
			if (component is Transform) return;
			MonoBehaviour script = component as MonoBehaviour;
			if (script != null)
			{
				script.SetLive(false);
				if (script.awoken) { script.awoken = false; script.Call("OnDestroy"); }
				MonoBehaviour.Forget(script);
			}
			if (component != null) component.gameObject.components.Remove(component);
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (!ReferenceEquals(go, null)) go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Find(type)) return o;
			return null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>(Find(type));
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
			return result as Object[] ?? found.ToArray();
		}

		// Active GameObjects (or their components) of the type, in creation order.
		static IEnumerable<Object> Find(Type type)
		{
			foreach (GameObject go in Host.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}
	}
}
