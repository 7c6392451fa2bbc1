// A plain stand-in for the Unity engine: the base of every engine object (name, id, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextID;

		int m_InstanceID = ++s_NextID;
		string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : other == null && IsNull(this); }
		public override int GetHashCode() { return m_InstanceID; }

		// Destroy happens at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Player.s_DestroyQueue.Add(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				obj.EngineDestroy();
		}

		internal virtual void EngineDestroy() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null)
				go.transform.root.gameObject.m_KeepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		// The array's runtime type is type[], so that callers may cast it.
		public static Object[] FindObjectsOfType(Type type)
		{
			ArrayList found = new ArrayList();
			foreach (GameObject go in Player.s_Objects.ToArray())
			{
				if (go.m_Destroyed || !go.active)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c))
						found.Add(c);
			}
			return (Object[])found.ToArray(type);
		}

		public static Object Instantiate(Object original) { return Copy(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Copy(original, position, rotation); }

		// A deep copy of the hierarchy: every GameObject, component and child; references (also in arrays and lists)
		// to objects inside the copied hierarchy point into the copy, other references stay. Placed, then awoken.
		static Object Copy(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject root = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (root == null)
			{
				// Anything other than a GameObject or a Component is copied shallowly in this
				// stub, so its arrays, lists and other reference fields stay shared with the
				// original; Unity's Instantiate gives the clone its own copy of the serialized
				// data.
				Object clone = (Object)original.MemberwiseClone();
				clone.m_InstanceID = ++s_NextID;
				clone.m_Name = original.m_Name + "(Clone)";
				return clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject rootCopy = CopyHierarchy(root, null, map);
			rootCopy.name = root.name + "(Clone)";
			if (position.HasValue)
			{
				rootCopy.transform.m_LocalPosition = position.Value;
				rootCopy.transform.m_LocalRotation = rotation;
			}
			foreach (Object copy in map.Values)
				if (copy is Component)
					RemapFields(copy, map);
			rootCopy.Awaken();
			return map[original];
		}

		static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_Active = source.m_Active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			t.m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(t);
			t.m_LocalPosition = source.transform.m_LocalPosition;
			t.m_LocalRotation = source.transform.m_LocalRotation;
			t.m_LocalScale = source.transform.m_LocalScale;
			foreach (Component c in source.m_Components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)c.MemberwiseClone();
				cc.m_InstanceID = ++s_NextID;
				cc.m_Destroyed = false;
				cc.m_GameObject = copy;
				if (cc is MonoBehaviour)
					((MonoBehaviour)cc).ResetState();
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children)
				CopyHierarchy(child.gameObject, t, map);
			return copy;
		}

		static void RemapFields(Object copy, Dictionary<Object, Object> map)
		{
			for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType)
						f.SetValue(copy, Remap(f.GetValue(copy), map));
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
				return map.TryGetValue(o, out Object mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				if (copy.Rank == 1 && !copy.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is ArrayList || (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(Remap(item, map));
				return list;
			}
			// Any other reference value, such as an instance of a serializable class, stays shared
			// between the original and the copy in this stub, whereas Unity's Instantiate gives
			// the copy its own instance.
			return value;
		}
	}
}
