// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode: the host queues touches and keys and sets the
// accelerometer value; Input.NextFrame, called by the host at the start of each frame, turns the next queued
// batch into this frame's state. A finger that is not moved stays on the screen as Stationary until it ends.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public partial class Input
	{
		// batches of input changes, one per coming frame
		static readonly List<List<Action>> pending = new List<List<Action>>();
		static readonly List<Touch> current = new List<Touch>();
		static Touch[] touchArray = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];

		public static int touchCount { get { return touchArray.Length; } }
		public static Touch[] touches { get { return (Touch[])touchArray.Clone(); } }

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static Vector3 acceleration { get; set; }

		// Host: a one-finger swipe over `frames` frames from the next one: down at from, moved in even steps,
		// lifted at to on the last frame.
		public static void Swipe(Vector2 from, Vector2 to, int frames = 4, int fingerId = 0)
		{
			frames = Math.Max(frames, 2);
			Later(0, () => ApplyTouch(fingerId, TouchPhase.Began, from));
			for (int i = 1; i < frames - 1; i++)
			{
				Vector2 p = from + (to - from) * ((float)i / (frames - 1));
				Later(i, () => ApplyTouch(fingerId, TouchPhase.Moved, p));
			}
			Later(frames - 1, () => ApplyTouch(fingerId, TouchPhase.Ended, to));
		}

		// Host: a tap, down on the next frame and up on the one after.
		public static void Tap(Vector2 position, int fingerId = 0)
		{
			Swipe(position, position, 2, fingerId);
		}

		// Host: a key is pressed on the next frame and released on the one after (Escape is Android's back key).
		public static void PressKey(KeyCode key)
		{
			Later(0, () => { if (keys.Add(key)) keysDown.Add(key); });
			Later(1, () => { if (keys.Remove(key)) keysUp.Add(key); });
		}

		// Host: drops all queued and current input.
		public static void Clear()
		{
			pending.Clear();
			current.Clear();
			touchArray = new Touch[0];
			keys.Clear(); keysDown.Clear(); keysUp.Clear();
			Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}

		static void Later(int frame, Action a)
		{
			while (pending.Count <= frame) pending.Add(new List<Action>());
			pending[frame].Add(a);
		}

		static void ApplyTouch(int fingerId, TouchPhase phase, Vector2 position)
		{
			int i = current.FindIndex(t => t.fingerId == fingerId);
			if (phase == TouchPhase.Began)
			{
				if (i >= 0) current.RemoveAt(i);
				current.Add(new Touch { fingerId = fingerId, position = position, phase = TouchPhase.Began });
				return;
			}
			if (i < 0) return;
			Touch t = current[i];
			t.position = position;
			t.phase = phase;
			current[i] = t;
		}

		internal static void NextFrame()
		{
			// fingers lifted last frame leave; the others rest unless moved this frame
			current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < current.Count; i++)
			{
				Touch t = current[i];
				t.phase = TouchPhase.Stationary;
				current[i] = t;
			}
			keysDown.Clear(); keysUp.Clear();
			Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
			if (pending.Count > 0)
			{
				List<Action> batch = pending[0];
				pending.RemoveAt(0);
				foreach (Action a in batch) a();
			}
			touchArray = current.ToArray();
		}
	}
}
