// Stand-in for Unity's AudioSource, AudioClip and AudioListener: nothing is heard. A clip is a name and a length (set
// by the host); a source is playing from Play or PlayOneShot until that length has passed (Play with loop: until
// Stop). Every clip started is named in AudioSource.played, for the host to see.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		// Host: a clip of that name and length in seconds.
		public static AudioClip Create(string name, float length)
		{
			return new AudioClip { name = name, length = length };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		// Host: the names of the clips started, in order.
		public static readonly List<string> played = new List<string>();

		float left; // seconds left of the clip started by Play
		List<float> oneShots = new List<float>(); // seconds left of each one-shot

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool ignoreListenerVolume { get; set; }

		public bool isPlaying { get { return left > 0f || oneShots.Count > 0; } }

		public void Play()
		{
			if (clip == null) return;
			played.Add(clip.name);
			left = loop ? float.PositiveInfinity : clip.length;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			played.Add(clip.name);
			oneShots.Add(clip.length);
		}

		public void Stop()
		{
			left = 0f;
			oneShots.Clear();
		}

		internal static void Step(float dt)
		{
			foreach (AudioSource s in FindObjectsOfType(typeof(AudioSource)))
			{
				s.left = s.left > dt ? s.left - dt : 0f;
				for (int i = s.oneShots.Count - 1; i >= 0; i--)
				{
					s.oneShots[i] -= dt;
					if (s.oneShots[i] <= 0f) s.oneShots.RemoveAt(i);
				}
			}
		}
	}
}
