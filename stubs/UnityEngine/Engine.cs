// Stand-in for the Unity engine's player loop (no Unity counterpart of its own): the host's handle on scenes, frames and the live objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string pendingLevel;

		/// <summary>Destroys everything with its OnDisable and OnDestroy, sets the clock to 0 and clears Input; registered scenes stay.</summary>
		public static void Reset()
		{
			foreach (GameObject root in Roots())
				DestroyNow(root);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			doomed.Clear();
			Coroutine.Clear();
			MonoBehaviour.ClearInvokes();
			pendingLevel = null;
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Forget();
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
		}

		/// <summary>The application's quit: OnApplicationQuit, then every object disabled and destroyed (Reset).</summary>
		public static void Quit()
		{
			Message("OnApplicationQuit");
			Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name))
				sceneOrder.Add(name);
			scenes[name] = build;
		}

		/// <summary>Loads a registered scene now: every object not kept by DontDestroyOnLoad goes, then the scene's builder runs.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject root in Roots().Where(r => !r.keepOnLoad).ToList())
				DestroyNow(root);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			build();
		}

		/// <summary>One frame: clock and Input advance, Start, FixedUpdate, Update, coroutines, LateUpdate, Invoke timers, end-of-frame coroutines, Destroy, Application.LoadLevel.</summary>
		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			Input.NextFrame();
			StartPending();
			Message("FixedUpdate");
			Message("Update");
			Coroutine.Run(false);
			Message("LateUpdate");
			MonoBehaviour.RunInvokes();
			Coroutine.Run(true);
			foreach (KeyValuePair<Object, double> pair in doomed.Where(p => p.Value <= Time.clock).ToList())
			{
				doomed.Remove(pair);
				DestroyNow(pair.Key);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Start on the enabled scripts of active objects that have not started yet (as before a frame's input).</summary>
		public static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.enabledState && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		/// <summary>Runs frames until the (unscaled) simulated clock has advanced by that many seconds.</summary>
		public static void Run(float seconds)
		{
			double end = Time.realClock + seconds - 1e-6;
			while (Time.realClock < end)
				Step();
		}

		/// <summary>The scene roots (objects without parent), active or not.</summary>
		public static IEnumerable<GameObject> Roots() { return Objects().Where(go => go.transform.parent == null).ToList(); }

		internal static List<GameObject> Objects()
		{
			objects.RemoveAll(go => go.destroyed);
			return objects;
		}

		static List<MonoBehaviour> Behaviours()
		{
			behaviours.RemoveAll(b => b.destroyed);
			return behaviours.ToList();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

		static void Message(string name)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b.destroyed && b.enabledState && b.started)
					Call(b, name);
		}

		/// <summary>Brings the object and its descendants' scripts in line with their active state (Awake, OnEnable, OnDisable).</summary>
		internal static void Refresh(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				Refresh(b);
			foreach (Transform child in go.transform)
				Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour b)
		{
			if (b.destroyed)
				return;
			if (!b.gameObject.activeInHierarchy)
			{
				Disable(b);
				Coroutine.Stop(c => c.owner == b);
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
				Refresh(b);
				return;
			}
			if (b.enabled != b.enabledState)
			{
				b.enabledState = b.enabled;
				Call(b, b.enabledState ? "OnEnable" : "OnDisable");
			}
		}

		internal static void DestroyLater(Object obj, float t) { doomed.Add(new KeyValuePair<Object, double>(obj, Time.clock + t)); }

		/// <summary>Destroys now: OnDisable on the whole hierarchy while it stands, then OnDestroy, children first; the object then equals null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				Disable(go);
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList())
					Kill(c);
				go.transform.Detach();
				go.destroyed = true;
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component)
			{
				Kill((Component)obj);
				((Component)obj).gameObject.components.Remove((Component)obj);
			}
			else
				obj.destroyed = true;
		}

		static void Disable(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed)
					Disable(b);
			foreach (Transform child in go.transform)
				Disable(child.gameObject);
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.enabledState)
			{
				b.enabledState = false;
				Call(b, "OnDisable");
			}
		}

		static void Kill(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				Disable(b);
				Coroutine.Stop(x => x.owner == b);
				MonoBehaviour.ClearInvokes(b);
				if (b.awoken)
					Call(b, "OnDestroy");
			}
			c.destroyed = true;
		}

		/// <summary>The instance methods of that name with at most one parameter, any access, the most derived first.</summary>
		internal static MethodInfo[] Methods(Type type, string name)
		{
			MethodInfo[] found;
			if (!methods.TryGetValue((type, name), out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls a parameterless method of the script by name; false when it has none.</summary>
		internal static bool Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
			if (m == null)
				return false;
			Invoke(b, m, null);
			return true;
		}

		/// <summary>Delivers a message (SendMessage) with an optional argument; false when the script has no such method.</summary>
		internal static bool Send(MonoBehaviour b, string name, object value)
		{
			MethodInfo[] candidates = Methods(b.GetType(), name);
			MethodInfo m = candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0)
				?? candidates.FirstOrDefault();
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0)
				Invoke(b, m, null);
			else
			{
				Type type = ps[0].ParameterType;
				if (value == null)
					value = type.IsValueType ? Activator.CreateInstance(type) : null;
				else if (!type.IsInstanceOfType(value))
					value = Fit(value, type);
				Invoke(b, m, new[] { value });
			}
			return true;
		}

		// A number sent to a method taking another number type is converted; anything else fails at the call.
		static object Fit(object value, Type type)
		{
			try
			{
				return Convert.ChangeType(value, type);
			}
			catch (Exception)
			{
				return value;
			}
		}

		// Game code that throws is logged as Unity logs it; the loop goes on.
		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				IEnumerator routine = m.Invoke(b, args) as IEnumerator;
				if (routine != null && b.gameObject.activeInHierarchy)
					Coroutine.Start(b, routine, m.Name);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				Debug.LogException(e);
			}
		}
	}
}
