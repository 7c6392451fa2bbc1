// A plain stand-in for the Unity engine: touches, mouse and keys as the host feeds them (Player.TouchDown, KeyDown, ...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;

		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public static class Input
	{
		// Input from the host, applied at the start of the next frame.
		internal struct Pending
		{
			public bool Touch;
			public bool Down;
			public Vector2 Position;
			public KeyCode Key;
		}
		internal static List<Pending> s_Pending = new List<Pending>();
		internal static string s_PendingText = "";

		static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
		static bool s_Touching, s_TouchEnded, s_MouseDown, s_MouseUp;
		static TouchPhase s_Phase;
		static Vector3 s_MousePosition, s_LastMousePosition;
		static string s_InputString = "";

		// Screen point with y from the bottom of the screen.
		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touching; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		public static Touch[] touches
		{
			get
			{
				if (!s_Touching && !s_TouchEnded)
					return new Touch[0];
				Touch t = new Touch();
				t.m_Position = new Vector2(s_MousePosition.x, s_MousePosition.y);
				t.m_Phase = s_Phase;
				return new Touch[] { t };
			}
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
		public static bool anyKeyDown { get { return s_Down.Count > 0 || s_MouseDown; } }

		// Text typed this frame.
		public static string inputString { get { return s_InputString; } }

		// "Mouse X" / "Mouse Y": the mouse movement this frame; no other axis is set up.
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X")
				return (s_MousePosition.x - s_LastMousePosition.x) * 0.1f;
			if (axisName == "Mouse Y")
				return (s_MousePosition.y - s_LastMousePosition.y) * 0.1f;
			return 0f;
		}

		// No accelerometer here.
		public static Vector3 acceleration { get { return s_Acceleration; } }
		internal static Vector3 s_Acceleration;

		// Unity's key names: "a", "0", "up", "left shift", "escape", "return", "f1", ...
		static KeyCode KeyFromName(string name)
		{
			name = name.ToLowerInvariant();
			if (name.Length == 1 && name[0] >= '0' && name[0] <= '9')
				return KeyCode.Alpha0 + (name[0] - '0');
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "enter": return KeyCode.KeypadEnter;
			}
			KeyCode key;
			if (Enum.TryParse(name.Replace(" ", ""), true, out key))
				return key;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void NextFrame()
		{
			s_LastMousePosition = s_MousePosition;
			s_Down.Clear();
			s_Up.Clear();
			s_MouseDown = s_MouseUp = false;
			if (s_TouchEnded)
				s_TouchEnded = false;
			else if (s_Touching)
				s_Phase = TouchPhase.Stationary;
			// A release after a press (or a press after a release) of the same frame waits for the next frame (with all that comes after it).
			List<Pending> later = new List<Pending>();
			foreach (Pending e in s_Pending)
			{
				if (later.Count > 0 || (e.Touch ? (e.Down ? s_MouseUp : s_MouseDown) : (e.Down ? s_Up.Contains(e.Key) : s_Down.Contains(e.Key))))
				{
					later.Add(e);
					continue;
				}
				if (e.Touch && e.Down)
				{
					s_MousePosition = new Vector3(e.Position.x, e.Position.y, 0f);
					s_Phase = s_Touching ? TouchPhase.Moved : TouchPhase.Began;
					s_MouseDown |= !s_Touching;
					s_Touching = true;
				}
				else if (e.Touch && s_Touching)
				{
					s_Touching = false;
					s_TouchEnded = s_MouseUp = true;
					s_Phase = TouchPhase.Ended;
				}
				else if (!e.Touch && e.Down && s_Held.Add(e.Key))
					s_Down.Add(e.Key);
				else if (!e.Touch && !e.Down && s_Held.Remove(e.Key))
					s_Up.Add(e.Key);
			}
			s_Pending = later;
			s_InputString = s_PendingText;
			s_PendingText = "";
		}
	}
}
