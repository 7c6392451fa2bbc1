// A plain stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, Invoke, coroutines).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		public Renderer renderer { get { return (Renderer)GetComponent(typeof(Renderer)); } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent(typeof(Rigidbody)); } }
		public Camera camera { get { return (Camera)GetComponent(typeof(Camera)); } }
		public Collider collider { get { return (Collider)GetComponent(typeof(Collider)); } }
		public Animation animation { get { return (Animation)GetComponent(typeof(Animation)); } }
		public NetworkView networkView { get { return (NetworkView)GetComponent(typeof(NetworkView)); } }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }

		internal override void EngineDestroy()
		{
			if (m_Destroyed)
				return;
			MonoBehaviour mb = this as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Awoken)
					Player.Send(this, "OnDestroy");
				Player.StopCoroutines(null, mb);
				Player.s_Invokes.RemoveAll(i => (object)i.Target == mb);
			}
			m_GameObject.m_Components.Remove(this);
			m_Destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field in this stub, so setting it runs no code, whereas in Unity enabled is a
		/// property and switching it on or off calls the script's OnEnable or OnDisable.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;
		internal bool m_Awoken;
		internal bool m_Started;

		internal void ResetState() { m_Awoken = false; m_Started = false; }

		internal void WakeUp()
		{
			if (m_Awoken)
				return;
			m_Awoken = true;
			Player.Send(this, "Awake");
		}

		// Invoke by method name after time seconds (on the game clock).
		public void Invoke(string methodName, float time)
		{
			Player.s_Invokes.Add(new Player.PendingInvoke { Target = this, Method = methodName, Time = Time.time + time });
		}
		public void CancelInvoke(string methodName) { Player.s_Invokes.RemoveAll(i => i.Target == this && i.Method == methodName); }
		public bool IsInvoking(string methodName) { return Player.s_Invokes.Exists(i => i.Target == this && i.Method == methodName); }

		// Runs the routine at once up to its first yield; the player loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			Player.s_Coroutines.Add(co);
			co.Step();
			return co;
		}
	}
}
