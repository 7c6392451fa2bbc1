// A plain stand-in for the Unity engine: the player loop and its host side (levels, frames, input, what was drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		// Called by Application.LoadLevel / LoadLevelAdditive with the level index: the host creates that level's objects.
		public static Action<int> LevelLoader;
		// The name of a level index (Application.loadedLevelName); optional.
		public static Func<int, string> LevelName;
		// What the last frame's OnGUI calls drew.
		public static List<GUIRecord> Drawn = new List<GUIRecord>();
		// Set by Application.Quit.
		public static bool Quit;
		// The game time one frame takes (before Time.timeScale).
		public static float FrameTime = 1f / 30f;

		internal class PendingInvoke
		{
			public MonoBehaviour Target;
			public string Method;
			public float Time;
		}

		internal static List<GameObject> s_Objects = new List<GameObject>();
		internal static List<Object> s_DestroyQueue = new List<Object>();
		internal static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
		internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
		static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static float s_FixedTimeLeft;

		// A prefab leaves the scene (it no longer updates, is found or is destroyed by a level load);
		// Resources.Load(resourcePath) returns it and Instantiate copies it into the scene.
		public static void RegisterPrefab(string resourcePath, GameObject prefab)
		{
			TakeOutOfScene(prefab);
			s_Prefabs[resourcePath] = prefab;
		}
		static void TakeOutOfScene(GameObject go)
		{
			go.m_InScene = false;
			s_Objects.Remove(go);
			foreach (Transform child in go.transform.m_Children)
				TakeOutOfScene(child.gameObject);
		}
		internal static GameObject FindPrefab(string resourcePath)
		{
			GameObject prefab;
			return s_Prefabs.TryGetValue(resourcePath, out prefab) ? prefab : null;
		}

		public static void TouchDown(float x, float y) { Input.s_Pending.Add(new Input.Pending { Touch = true, Down = true, Position = new Vector2(x, Screen.height - y) }); }
		public static void TouchUp() { Input.s_Pending.Add(new Input.Pending { Touch = true }); }
		public static void KeyDown(KeyCode key) { Input.s_Pending.Add(new Input.Pending { Key = key, Down = true }); }
		public static void KeyUp(KeyCode key) { Input.s_Pending.Add(new Input.Pending { Key = key }); }
		public static void TypeText(string text) { Input.s_PendingText += text; }
		// The device's tilt (Input.acceleration, in g), kept until changed.
		public static void Tilt(float x, float y, float z) { Input.s_Acceleration = new Vector3(x, y, z); }

		// One frame: level load, input, Start, FixedUpdate, Update, coroutines, invokes, LateUpdate, OnGUI, destroys; then time goes on.
		public static void Frame()
		{
			Application.CompleteLevelLoad();
			Input.NextFrame();
			// The behaviours created during the start pass are started in it too, before the frame's Update.
			for (bool started = true; started; )
			{
				started = false;
				foreach (MonoBehaviour mb in Behaviours())
					if (!mb.m_Started && mb.m_Awoken)
					{
						mb.m_Started = started = true;
						IEnumerator routine = Send(mb, "Start") as IEnumerator;
						if (routine != null)
							mb.StartCoroutine(routine);
					}
			}
			s_FixedTimeLeft += Time.deltaTime;
			while (Time.fixedDeltaTime > 0f && s_FixedTimeLeft >= Time.fixedDeltaTime * 0.999f)
			{
				s_FixedTimeLeft -= Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in Behaviours())
					if (mb.m_Started)
						Send(mb, "FixedUpdate");
				foreach (GameObject go in s_Objects.ToArray())
				{
					Rigidbody body = go.m_Active ? go.GetComponent<Rigidbody>() : null;
					if (body != null)
						body.Step(Time.fixedDeltaTime);
				}
				Triggers();
			}
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started)
					Send(mb, "Update");
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (co.m_Owner.gameObject.m_Active)
					co.Resume();
			foreach (PendingInvoke i in s_Invokes.ToArray())
				if (i.Time <= Time.time && s_Invokes.Remove(i))
					Send(i.Target, i.Method);
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started)
					Send(mb, "LateUpdate");
			GUIState.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Started)
					Send(mb, "OnGUI");
			Drawn = GUIState.Drawn;
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				o.EngineDestroy();
			}
			Time.Advance(FrameTime);
		}

		// The live, active, enabled behaviours, in creation order.
		static List<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>(mb => mb.enabled); }

		// The components of a type on the live, active objects that pass the test, in creation order.
		static List<T> Live<T>(Predicate<T> enabled) where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.m_Active && !go.m_Destroyed)
					foreach (Component c in go.m_Components)
						if (c is T && enabled((T)c))
							list.Add((T)c);
			return list;
		}

		// The pairs of colliders that overlapped after the last physics step.
		static HashSet<KeyValuePair<BoxCollider, BoxCollider>> s_Touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();

		// After a physics step, as Unity sends them: OnTriggerEnter, OnTriggerStay while they overlap, OnTriggerExit when
		// they part, to the behaviours of both objects, for BoxColliders whose world boxes overlap where one of the two is
		// a trigger. As in Unity, one of them must move with a Rigidbody, and colliders of one Rigidbody don't meet.
		static void Triggers()
		{
			List<BoxCollider> boxes = Live<BoxCollider>(box => box.enabled);
			boxes.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
			Rigidbody[] bodies = boxes.ConvertAll(box => box.AttachedBody()).ToArray();
			Vector3[][] halfAxes = boxes.ConvertAll(box => box.HalfAxes()).ToArray();
			HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; ++i)
				for (int j = i + 1; j < boxes.Count; ++j)
					if ((boxes[i].isTrigger || boxes[j].isTrigger) && (object)bodies[i] != bodies[j]
						&& BoxCollider.Overlap(halfAxes[i], halfAxes[j], boxes[j].transform.position - boxes[i].transform.position))
						touching.Add(new KeyValuePair<BoxCollider, BoxCollider>(boxes[i], boxes[j]));
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in touching)
				TriggerMessage(pair, s_Touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<BoxCollider, BoxCollider> pair in s_Touching)
				if (!touching.Contains(pair) && boxes.Contains(pair.Key) && boxes.Contains(pair.Value))
					TriggerMessage(pair, "OnTriggerExit");
			s_Touching = touching;
		}
		static void TriggerMessage(KeyValuePair<BoxCollider, BoxCollider> pair, string message)
		{
			BoxCollider[] sides = { pair.Key, pair.Value };
			for (int side = 0; side < 2; ++side)
				foreach (Component c in sides[side].m_GameObject.m_Components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
						Send(c, message, sides[1 - side]);
		}

		// Stops the coroutines of an object's behaviours, or of one behaviour.
		internal static void StopCoroutines(GameObject owner, MonoBehaviour behaviour)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if ((object)co.m_Owner.m_GameObject == owner || (object)co.m_Owner == behaviour)
					co.Stop();
		}

		// Calls a script's message by name (any visibility, with these arguments); an exception is written out and the loop goes on.
		internal static object Send(Component target, string method, params object[] args)
		{
			if (target.m_Destroyed || (target is MonoBehaviour && target.m_GameObject.m_Destroyed))
				return null;
			MethodInfo m = FindMethod(target.GetType(), method, args.Length);
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static MethodInfo FindMethod(Type type, string name, int arguments)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name + "/" + arguments);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == arguments)
					{
						found = m;
						break;
					}
			s_Methods[key] = found;
			return found;
		}

		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// A type by its name, from the assemblies loaded beside the engine.
		static Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(Player).Assembly).Assemblies)
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && found == null && (t.Name == name || t.FullName == name))
						found = t;
			}
			if (found != null)
				s_Types[name] = found;
			return found;
		}
	}
}
