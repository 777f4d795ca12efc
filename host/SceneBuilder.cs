using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds a scene as Unity would load it: GameObjects with the game's components, the fields a
// scene would assign filled, then everything activated (Awake, OnEnable, then Start on the first frame).
public class SceneBuilder
{
	static readonly Assembly game = typeof(GameObject).Assembly;
	// NGUI and engine types are filled by the scene, not wired further.
	static readonly HashSet<string> library = new HashSet<string> { "UIWidget", "UILabel", "UISprite", "UISlicedSprite", "UIFilledSprite", "UIAtlas", "UIPanel", "UIButton", "UIButtonMessage", "UIButtonTween", "UICheckbox", "UIInput", "UITextList", "UITable", "UIGrid", "UIDraggablePanel", "UIScrollBar", "UICamera", "UIEventListener", "UITweener", "TweenPosition", "TweenRotation", "TweenScale", "TweenAlpha", "iTween" };

	readonly List<GameObject> roots = new List<GameObject>();
	readonly List<GameObject> all = new List<GameObject>();
	readonly HashSet<GameObject> hidden = new HashSet<GameObject>();

	public static Type TypeOf(string name)
	{
		Type type = game.GetType(name);
		if (type == null)
			throw new ArgumentException("no component type " + name);
		return type;
	}

	/// <summary>The object at a path from its scene root, created along the way.</summary>
	public GameObject Object(string path)
	{
		GameObject parent = null;
		foreach (string name in path.Split('/'))
		{
			Transform found = parent == null ? roots.Select(r => r.transform).FirstOrDefault(r => r.name == name) : parent.transform.Find(name);
			GameObject go = found != null ? found.gameObject : Create(name, parent);
			parent = go;
		}
		return parent;
	}

	/// <summary>Adds the game's components, by name, to the object at the path.</summary>
	public GameObject Add(string path, params string[] components)
	{
		GameObject go = Object(path);
		foreach (string name in components)
		{
			Type type = TypeOf(name);
			if (go.GetComponent(type) == null)
				go.AddComponent(type);
		}
		return go;
	}

	/// <summary>The game's component of that type on the object at the path, added when missing.</summary>
	public T Add<T>(string path) where T : Component
	{
		GameObject go = Object(path);
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	/// <summary>Tags the object at the path.</summary>
	public GameObject Tag(string path, string tag)
	{
		GameObject go = Object(path);
		go.tag = tag;
		return go;
	}

	/// <summary>A prefab: an asset root out of the scene that the code instantiates.</summary>
	public GameObject Prefab(string name)
	{
		GameObject go = Hide(name);
		go.prefab = true;
		return go;
	}

	/// <summary>The object stays inactive when the scene starts, as a closed window does.</summary>
	public GameObject Hide(string path)
	{
		GameObject go = Object(path);
		hidden.Add(go);
		return go;
	}

	/// <summary>Fills the fields that the scene assigns, then activates the scene.</summary>
	public void Build()
	{
		for (int i = 0; i < all.Count; i++)
			foreach (Component c in all[i].GetComponents<Component>())
				Wire(c, 0);
		foreach (GameObject go in all)
			if (go.transform.parent != null)
				go.SetActive(!hidden.Contains(go));
		foreach (GameObject root in roots)
			root.SetActive(!hidden.Contains(root));
	}

	GameObject Create(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
			go.transform.SetParent(parent.transform, false);
		all.Add(go);
		return go;
	}

	static bool IsGameType(Type t)
	{
		return t.Assembly == game && t.Namespace == null && !library.Contains(t.Name) && typeof(MonoBehaviour).IsAssignableFrom(t);
	}

	void Wire(Component c, int depth)
	{
		if (!IsGameType(c.GetType()) || depth > 3)
			return;
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
					continue;
				object value = f.GetValue(c);
				if (value is UnityEngine.Object o ? o != null : value != null)
					continue;
				object filled = Fill(c, f.Name, f.FieldType, depth);
				if (filled != null)
					f.SetValue(c, filled);
			}
		}
	}

	object Fill(Component owner, string name, Type type, int depth)
	{
		if (type == typeof(string))
			return "";
		if (type.IsArray)
			return Array.CreateInstance(type.GetElementType(), 0);
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			return Activator.CreateInstance(type);
		if (type == typeof(GameObject))
			return Create(name, owner.gameObject);
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
		{
			if (IsGameType(type))
			{
				Component[] existing = all.Where(g => !g.transform.root.gameObject.prefab).Select(g => g.GetComponent(type)).Where(x => x != null).ToArray();
				if (existing.Length == 1)
					return existing[0];
			}
			GameObject child = Create(name, owner.gameObject);
			if (type == typeof(Transform))
				return child.transform;
			Component added = child.AddComponent(type);
			Wire(added, depth + 1);
			return added;
		}
		if (!typeof(UnityEngine.Object).IsAssignableFrom(type) && type.IsClass && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null)
			return Activator.CreateInstance(type);
		return null;
	}
}
