// Stand-in for Unity's coroutines: Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame and
// AsyncOperation. A coroutine runs at once up to its first yield; the host resumes it after Update once what it
// yielded is over (null: next frame; WaitForSeconds; a nested Coroutine; a WWW or AsyncOperation once done), or at
// the end of the frame for WaitForEndOfFrame. It stops when its GameObject is deactivated or destroyed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal string methodName;
		IEnumerator routine;
		object waitFor;      // what the routine yielded last
		int yieldFrame;      // the frame it yielded in
		double resumeTime;   // for WaitForSeconds
		internal bool done;

		Coroutine() { }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			c.Step();
			return c;
		}

		void Step()
		{
			bool more = false;
			Host.Run(() => more = routine.MoveNext());
			if (done) return;
			if (!more)
			{
				Finish();
				return;
			}
			waitFor = routine.Current;
			yieldFrame = Time.frameCount;
			WaitForSeconds wait = waitFor as WaitForSeconds;
			if (wait != null) resumeTime = Time.timeNow + wait.seconds;
		}

		internal void Finish()
		{
			if (done) return;
			done = true;
			running.Remove(this);
			foreach (Coroutine c in running.ToArray())
				if (c.waitFor == this && !c.done) c.Step();
		}

		bool Ready(bool endOfFrame)
		{
			if (waitFor is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || yieldFrame == Time.frameCount) return false;
			if (waitFor is WaitForSeconds) return Time.timeNow >= resumeTime;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is AsyncOperation) return ((AsyncOperation)waitFor).isDone;
			if (waitFor is WWW) return ((WWW)waitFor).isDone;
			return true;
		}

		// Resumes every coroutine whose wait is over: after Update, or (endOfFrame) the WaitForEndOfFrame ones.
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (!c.owner) c.Finish();
				else if (c.Ready(endOfFrame)) c.Step();
			}
		}
	}
}
