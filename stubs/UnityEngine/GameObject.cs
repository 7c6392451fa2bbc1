// A plain stand-in for the Unity engine: a GameObject holds a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane }

	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;
		internal bool m_KeepOnLoad;
		internal bool m_InScene = true;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Player.s_Objects.Add(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		// Unity 3: the object's own active flag; the first activation wakes its components.
		public bool active
		{
			get { return m_Active; }
			set
			{
				if (m_Active == value)
					return;
				m_Active = value;
				if (value)
					Awaken();
				else
					Player.StopCoroutines(this, null);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		// Awake for every not yet awoken component of the active objects in this hierarchy.
		internal void Awaken()
		{
			if (!m_InScene || m_Destroyed)
				return;
			if (m_Active)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour)
						((MonoBehaviour)c).WakeUp();
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.Awaken();
		}

		// Adds the components the type requires first, as Unity does.
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType);
			Deserialize(c);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour && m_Active && m_InScene && !Application.s_Loading)
				((MonoBehaviour)c).WakeUp();
			return c;
		}
		// As Unity's serializer leaves them: a script's public arrays, lists and strings are empty, never null.
		static void Deserialize(Component c)
		{
			foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
				if (f.GetValue(c) == null && !f.IsInitOnly && !f.IsStatic)
				{
					if (f.FieldType.IsArray)
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string))
						f.SetValue(c, "");
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
		}
		public Component AddComponent(string className) { return AddComponent(Player.FindType(className)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		// By the class name (or the name of a class it derives from).
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type)
						return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			return ToArray(found, type);
		}

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = GetComponentsInChildren(type);
			return found.Length > 0 ? found[0] : null;
		}
		// The components of this object and its descendants, active objects only.
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return ToArray(found, type);
		}

		void Collect(Type type, List<Component> found)
		{
			if (!m_Active)
				return;
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c))
					found.Add(c);
			foreach (Transform child in transform.m_Children)
				child.gameObject.Collect(type, found);
		}

		// The array's runtime type is type[], so that callers may cast it.
		static Component[] ToArray(List<Component> found, Type type)
		{
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				a.SetValue(found[i], i);
			return (Component[])a;
		}

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public ConstantForce constantForce { get { return (ConstantForce)GetComponent(typeof(ConstantForce)); } }
		public GUIText guiText { get { return (GUIText)GetComponent(typeof(GUIText)); } }

		// A unit cube (a renderer and a box collider; no mesh is drawn here).
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		// The first active object with this name, or at this path ("a/b", "/root/b").
		public static GameObject Find(string name)
		{
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Player.s_Objects)
					if (go.m_Active && !go.m_Destroyed && go.name == name)
						return go;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in Player.s_Objects)
			{
				if (!go.m_Active || go.m_Destroyed || go.name != parts[0] || (fromRoot && go.transform.parent != null))
					continue;
				Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
				if (t != null && t.gameObject.m_Active)
					return t.gameObject;
			}
			return null;
		}

		internal override void EngineDestroy()
		{
			if (m_Destroyed)
				return;
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.EngineDestroy();
			foreach (Component c in m_Components.ToArray())
				c.EngineDestroy();
			if (transform.m_Parent != null)
				transform.m_Parent.m_Children.Remove(transform);
			Player.s_Objects.Remove(this);
			m_Destroyed = true;
		}
	}
}
