// Stand-in for the Unity engine's Object: names, Instantiate, Destroy, and "a destroyed object equals null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (Dead(a) || Dead(b))
				return Dead(a) && Dead(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }


		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (!Dead(obj))
				Engine.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!Dead(obj))
				Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.Objects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			return go == null ? Instantiate(original, Vector3.zero, Quaternion.identity) : Instantiate(original, go.transform.position, go.transform.rotation);
		}

		/// <summary>Deep-copies the object (a GameObject with its children and components); references into the copy are remapped.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component)
					CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.transform.localScale = source.transform.localScale;
			if (source.activeSelf || source.prefab)
				clone.SetActive(true);
			return map[original];
		}

		// Builds the copy inactive, so no message runs before the fields are in place.
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfValue = parent != null && source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			if (parent != null)
			{
				copy.transform.parent = parent;
				copy.transform.localPosition = source.transform.localPosition;
				copy.transform.localRotation = source.transform.localRotation;
				copy.transform.localScale = source.transform.localScale;
			}
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				if (c is Behaviour)
					((Behaviour)map[c]).enabledValue = ((Behaviour)c).enabledValue;
			}
			foreach (Transform child in source.transform)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly object Skip = new object();

		// Copies what Unity serializes: public and [SerializeField] fields (and a stand-in's public auto-properties).
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !Serialized(f))
						continue;
					object value = CopyValue(f.GetValue(from), map, depth);
					if (value != Skip)
						f.SetValue(to, value);
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
				return true;
			if (f.DeclaringType.Namespace != "UnityEngine" || !f.Name.EndsWith(">k__BackingField"))
				return false;
			PropertyInfo p = f.DeclaringType.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1));
			return p != null && p.GetMethod != null && p.GetMethod.IsPublic;
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, where Unity's serializer gives a null field of
			// a serializable class a new instance.
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			if (value is Array)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(from.GetType().GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					object v = CopyValue(from.GetValue(i), map, depth + 1);
					to.SetValue(v == Skip ? null : v, i);
				}
				return to;
			}
			Type type = value.GetType();
			if (depth > 7 || value is Delegate)
				return Skip;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object v = CopyValue(item, map, depth + 1);
					list.Add(v == Skip ? null : v);
				}
				return list;
			}
			if (!type.IsSerializable || typeof(IEnumerable).IsAssignableFrom(type))
				return Skip;
			object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, copy, map, depth + 1);
			return copy;
		}
	}
}
