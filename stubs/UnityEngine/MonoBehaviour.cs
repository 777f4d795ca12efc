// Stand-in for the Unity engine's MonoBehaviour: the game's scripts, with coroutines and Invoke.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle as the player loop has run it: Awake done, Start done, OnEnable in force.
		internal bool awoken, started, enabledState;

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double time;
			public float repeat;
		}

		static readonly List<Invocation> invocations = new List<Invocation>();

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == (value == null ? 0 : 1));
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Begin((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }), methodName);
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Coroutine.Stop(c => c.owner == this && c.method == methodName); }
		public void StopAllCoroutines() { Coroutine.Stop(c => c.owner == this); }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			invocations.Add(new Invocation { owner = this, method = methodName, time = Time.clock + time, repeat = repeatRate });
		}

		public void CancelInvoke() { invocations.RemoveAll(i => i.owner == this); }

		// Runs the Invoke timers that are due (once a frame each).
		internal static void RunInvokes()
		{
			foreach (Invocation i in invocations.Where(i => i.time <= Time.clock).ToList())
			{
				if (!invocations.Contains(i))
					continue;
				if (i.repeat > 0f)
					i.time += i.repeat;
				else
					invocations.Remove(i);
				if (!i.owner.destroyed && !Engine.Call(i.owner, i.method))
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		internal static void ClearInvokes() { invocations.Clear(); }
		internal static void ClearInvokes(MonoBehaviour owner) { invocations.RemoveAll(i => i.owner == owner); }
	}
}
