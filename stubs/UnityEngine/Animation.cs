// Stand-in for Unity's legacy Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode. Nothing is posed
// or blended: a clip is a name, a length (set by the host), a wrap mode and its events. Each frame
// (Animation.Step) the playing states' time runs by their speed; an event whose time is passed sends its
// functionName to the animated object (with the event as argument where the receiver takes one); a clip that does
// not loop stops at its length. CrossFade fades the other states out over the fade length, then stops them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public float length { get; private set; }
		public WrapMode wrapMode { get; set; }

		// Host: a clip of that name and length in seconds, looping or played once.
		public static AnimationClip Create(string name, float length, bool loop)
		{
			return new AnimationClip { name = name, length = length, wrapMode = loop ? WrapMode.Loop : WrapMode.Once };
		}

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public class AnimationState
	{
		internal float fade; // weight change per second while cross-fading; the state stops when it reaches 0

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; } // Default: the clip's

		internal void Stop()
		{
			enabled = false;
			time = 0f;
			weight = 0f;
			fade = 0f;
		}
	}

	public class Animation : Behaviour
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		// the default clip, played by Play()
		public AnimationClip clip { get; set; }

		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = this[name];
			return state != null ? state.clip : null;
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Stops the others and plays this one from its current time (a state that is already playing goes on).
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state) s.Stop();
			state.enabled = true;
			state.weight = 1f;
			state.fade = 0f;
			return true;
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null) return;
			if (fadeLength <= 0f)
			{
				Play(animation);
				return;
			}
			foreach (AnimationState s in states)
				if (s != state && s.enabled) s.fade = -1f / fadeLength;
			if (!state.enabled) state.weight = 0f;
			state.enabled = true;
			state.fade = 1f / fadeLength;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) s.Stop();
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		internal static void Step(float dt)
		{
			foreach (Animation a in FindObjectsOfType(typeof(Animation)))
			{
				if (!a.enabled) continue;
				List<AnimationEvent> due = new List<AnimationEvent>();
				foreach (AnimationState s in a.states.ToArray())
					if (s.enabled) Advance(s, dt, due);
				foreach (AnimationEvent e in due)
					if (a) a.gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
			}
		}

		// Moves the state's time on, collecting the events passed on the way.
		static void Advance(AnimationState s, float dt, List<AnimationEvent> due)
		{
			float from = s.time, to = from + dt * s.speed, length = s.length;
			if (s.fade != 0f)
			{
				s.weight = Mathf.Clamp01(s.weight + s.fade * dt);
				if (s.weight >= 1f) s.fade = 0f;
			}
			bool fadedOut = s.fade < 0f && s.weight <= 0f;
			if ((s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode) == WrapMode.Loop && length > 0f)
			{
				// cycle by cycle; an event at the clip's very end fires before the next cycle starts
				while (from < to)
				{
					float start = (float)Math.Floor(from / length) * length;
					if (start + length <= from) start += length; // float rounding can leave from at the cycle's end
					float end = Math.Min(to, start + length);
					foreach (AnimationEvent e in s.clip.events)
						if (start + e.time >= from && (start + e.time < end || end == start + length && e.time <= length)) due.Add(e);
					from = end;
				}
				s.time = to;
			}
			else
			{
				bool ends = to >= length;
				foreach (AnimationEvent e in s.clip.events)
					if (e.time >= from && (e.time < to || ends && e.time <= length)) due.Add(e);
				s.time = to;
				if (ends) s.Stop();
			}
			if (fadedOut) s.Stop();
		}
	}
}
