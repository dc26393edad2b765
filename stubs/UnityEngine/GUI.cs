// Stand-in for Unity's immediate-mode GUI: GUI, GUILayout, GUILayoutOption, GUIStyle, GUISkin, GUIContent and
// ImagePosition. Nothing is drawn. The host presses a button by its text with GUI.Press(text); on the next OnGUI
// pass (Host calls BeginPass/EndPass around it) the first button with that text, or with that text as one of its
// lines (or, for a picture-only button, with its picture's name), returns true once. GUI.buttons lists the
// button texts of the last pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class GUI
	{
		static readonly List<string> asked = new List<string>();
		static readonly List<string> pressing = new List<string>();
		static readonly List<string> drawn = new List<string>();

		public static readonly List<string> buttons = new List<string>();

		public static GUISkin skin { get; set; }

		public static void Press(string text)
		{
			asked.Add(text);
		}

		internal static void BeginPass()
		{
			pressing.Clear();
			pressing.AddRange(asked);
			asked.Clear();
			drawn.Clear();
		}

		internal static void EndPass()
		{
			pressing.Clear();
			buttons.Clear();
			buttons.AddRange(drawn);
		}

		internal static bool Pressed(string text)
		{
			drawn.Add(text);
			for (int i = 0; i < pressing.Count; i++)
			{
				if (pressing[i] == text || System.Array.IndexOf(text.Split('\n'), pressing[i]) >= 0)
				{
					pressing.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		internal static bool Pressed(GUIContent content)
		{
			if (string.IsNullOrEmpty(content.text) && content.image != null)
				return Pressed(content.image.name);
			return Pressed(content.text ?? string.Empty);
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
		public static void Label(Rect position, GUIContent content) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class GUILayout
	{
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Pressed(content); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption(); }
	}

	public class GUILayoutOption
	{
	}

	[System.Serializable]
	public class GUIStyle
	{
		public Font font { get; set; }
		public ImagePosition imagePosition { get; set; }
	}

	public class GUISkin : Object
	{
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
	}

	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }
}
