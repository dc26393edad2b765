// Stand-in for Unity's Time: game time advanced by the host one frame at a time (Host.frameTime, scaled by
// timeScale), with fixed steps of fixedDeltaTime inside it.
namespace UnityEngine
{
	public sealed class Time
	{
		static double now, fixedNow;
		static float frameDelta;
		static bool inFixedStep;
		static int frames;

		public static float time { get { return (float)timeNow; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get { return frames; } }

		// The time now, as Time.time is (the fixed step's time inside FixedUpdate).
		internal static double timeNow { get { return inFixedStep ? fixedNow : now; } }

		internal static void Reset()
		{
			now = fixedNow = 0;
			frameDelta = 0f;
			inFixedStep = false;
			frames = 0;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
		}

		internal static void BeginFrame(float frameTime)
		{
			frames++;
			frameDelta = frameTime * timeScale;
			now += frameDelta;
		}

		// Moves to the next fixed step if it is due by this frame's time.
		internal static bool NextFixedStep()
		{
			if (fixedDeltaTime <= 0f || fixedNow + fixedDeltaTime > now + 1e-6) return false;
			fixedNow += fixedDeltaTime;
			inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps() { inFixedStep = false; }
	}
}
