// Scene-building helpers for the start: what Unity's editor does when it loads a scene or a prefab.
using System;
using UnityEngine;

public static class Kit
{
	// Prefabs: active children of this inactive, persistent root, so they stay dormant and their clones run.
	public static Transform templates;

	public static GameObject GO(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return go;
	}

	public static GameObject GO(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = GO(name, parent);
		go.transform.localPosition = localPosition;
		return go;
	}

	// Adds a component whose Awake must see its inspector values: the object is inactive while they are set.
	public static T Add<T>(GameObject go, Action<T> set = null) where T : Component
	{
		bool wasActive = go.activeSelf;
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (set != null)
			set(c);
		go.SetActive(wasActive);
		return c;
	}

	public static T Make<T>(string name, Action<T> set = null, Transform parent = null) where T : Component
	{
		return Add(GO(name, parent), set);
	}

	public static GameObject Template(string name)
	{
		return GO(name, templates);
	}

	public static SpriteText Text(string name, Transform parent, string text = "")
	{
		return Make<SpriteText>(name, t => t.Text = text, parent);
	}

	public static T Control<T>(string name, Transform parent, MonoBehaviour target, string method) where T : UIButton
	{
		return Make<T>(name, b => { b.scriptWithMethodToInvoke = target; b.methodToInvoke = method; }, parent);
	}

	public static UIButton Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		return Control<UIButton>(name, parent, target, method);
	}

	public static TextAsset Data(string file)
	{
		string path = System.IO.Path.Combine(AppContext.BaseDirectory, "Data", file);
		return new TextAsset(System.IO.File.ReadAllText(path));
	}

	public static AudioClip Clip(string name, float length)
	{
		return AudioClip.Create(name, length);
	}

	public static Texture2D Picture()
	{
		return new Texture2D(1, 1);
	}

	public static Material Material(string name)
	{
		Material m = new Material((Shader)null);
		m.name = name;
		return m;
	}

	public static MeshRenderer Renderer(GameObject go)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = Material(go.name);
		return r;
	}

	public static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}
}
