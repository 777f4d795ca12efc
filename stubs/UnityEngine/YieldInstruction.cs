// Stand-in for the Unity engine's yield instructions and Coroutine (run by the player loop on the simulated clock).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		static readonly List<Coroutine> running = new List<Coroutine>();

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		Coroutine parent;
		object waitingOn;
		double resumeTime;
		int yieldFrame;

		Coroutine() { }

		// Runs the routine up to its first yield, as Unity does inside StartCoroutine.
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, method = method };
			running.Add(c);
			c.Advance();
			return c;
		}

		void Advance()
		{
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (done)
				return;
			if (!more)
			{
				done = true;
				if (parent != null && !parent.done && parent.waitingOn == this)
					parent.Advance();
				return;
			}
			waitingOn = routine.Current;
			yieldFrame = Time.frameCount;
			if (waitingOn is WaitForSeconds)
				resumeTime = Time.clock + ((WaitForSeconds)waitingOn).seconds;
			else if (waitingOn is IEnumerator)
				waitingOn = Start(owner, (IEnumerator)waitingOn, null);
			if (waitingOn is Coroutine)
				((Coroutine)waitingOn).parent = this;
		}

		bool Ready(bool endOfFrame)
		{
			if (done)
				return false;
			if (waitingOn is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.frameCount <= yieldFrame)
				return false;
			if (waitingOn is Coroutine)
				return ((Coroutine)waitingOn).done;
			if (waitingOn is WaitForSeconds)
				return Time.clock >= resumeTime;
			if (waitingOn is WWW)
				return ((WWW)waitingOn).isDone;
			return true;
		}

		/// <summary>Resumes the coroutines due after Update (endOfFrame false) or at the end of the frame.</summary>
		internal static void Run(bool endOfFrame)
		{
			foreach (Coroutine c in running.Where(c => c.Ready(endOfFrame)).ToList())
				if (!c.done)
					c.Advance();
			running.RemoveAll(c => c.done);
		}

		internal static void Stop(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in running.Where(which))
				c.done = true;
		}

		internal static void Clear() { running.Clear(); }
	}
}
