// Stand-in for the Unity engine's GameObject: components, hierarchy activity, tags, Find and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		readonly Transform transformValue;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transformValue = (Transform)Attach(new Transform());
			Engine.Register(this);
		}

		public Transform transform { get { return transformValue; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, whose setter throws for a
		/// tag not defined in the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>Stand-in only: a prefab asset, kept inactive out of the scene; Instantiate copies it as an active object.</summary>
		public bool prefab;
		public int layer { get; set; }


		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			// A destroyed object reads as inactive here. In Unity, reading this property on a
			// destroyed GameObject throws a MissingReferenceException instead of returning false.
			get { return !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value)
				return;
			activeSelfValue = value;
			Engine.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Tree(true))
				go.activeSelfValue = state;
			Engine.Refresh(this);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent need in componentType.GetCustomAttributes<RequireComponent>(true))
				if (need.type != null && !need.type.IsAbstract && GetComponent(need.type) == null)
					AddComponent(need.type);
			return Attach((Component)Activator.CreateInstance(componentType, true));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component Attach(Component c)
		{
			c.gameObjectValue = this;
			components.Add(c);
			if (c is MonoBehaviour)
			{
				Engine.Register((MonoBehaviour)c);
				Engine.Refresh((MonoBehaviour)c);
			}
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			return Tree(includeInactive).Select(go => go.GetComponent(type)).FirstOrDefault(c => c != null);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			return Tree(includeInactive).SelectMany(go => go.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		// This object and its descendants, depth first (inactive ones only when asked).
		internal List<GameObject> Tree(bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			if (includeInactive || activeInHierarchy)
			{
				list.Add(this);
				foreach (Transform child in transform)
					list.AddRange(child.gameObject.Tree(includeInactive));
			}
			return list;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Deliver(new[] { this }, methodName, value, options); }

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Deliver(Tree(false), methodName, parameter, options); }

		// Messages reach every MonoBehaviour (enabled or not) of active objects only.
		static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
						if (!b.destroyed)
							received |= Engine.Send(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			return Engine.Objects().FirstOrDefault(go => go.activeInHierarchy && PathEnds(go.transform, parts, rooted));
		}

		static bool PathEnds(Transform t, string[] parts, bool rooted)
		{
			for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != parts[i])
					return false;
			return !rooted || t == null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
		/// a UnityException for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.Objects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
		}
	}
}
