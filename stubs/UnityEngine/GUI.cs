// A plain stand-in for the Unity engine: immediate-mode GUI that records what each call drew this frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One thing drawn by a GUI call: its kind, its rect on screen (after groups and GUI.matrix), its text and image name.
	public class GUIRecord
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Image;
	}

	// The GUI's state for the frame: matrix, open groups, colours, the event, the held control and the focused field.
	internal static class GUIState
	{
		internal static List<GUIRecord> Drawn = new List<GUIRecord>();
		internal static Matrix4x4 Matrix = Matrix4x4.identity;
		internal static Color Color = Color.white;
		internal static bool Enabled = true;
		internal static int Depth;
		internal static GUISkin Skin = new GUISkin();

		struct Clip
		{
			public Vector2 Offset;	// origin of the group in unclipped (pre-matrix) space
			public Rect Visible;	// what of the group can be seen, in the same space
		}
		static List<Clip> s_clips = new List<Clip>();

		static int s_controls;			// controls met this frame: each one's id is its place in the calls
		static bool s_hasHot;			// a control took the press and is held
		static int s_hotId;				// that control's id and screen rect (either one finds it again)
		static Rect s_hotRect;
		static bool s_hasFocus;			// a text field has the keyboard
		static int s_focusId;
		static Rect s_focusRect;
		static string s_typed = "";		// text typed this frame, not yet taken
		static Vector2 s_lastMouse;
		static int s_windowDepth;
		static int s_windowIndex;		// the window being drawn: its place among this frame's windows
		static List<Rect> s_windows = new List<Rect>();		// windows drawn this frame (screen rects)
		static List<Rect> s_lastWindows = new List<Rect>();	// and last frame: they lie over the other controls
		static KeyCode[] s_keys;

		// Called by the player loop before the OnGUI pass.
		internal static void BeginFrame()
		{
			Drawn = new List<GUIRecord>();
			Matrix = Matrix4x4.identity;
			Color = Color.white;
			Enabled = true;
			Depth = 0;
			s_clips.Clear();
			s_controls = 0;
			s_windowDepth = 0;
			List<Rect> w = s_lastWindows;
			s_lastWindows = s_windows;
			s_windows = w;
			s_windows.Clear();

			Vector3 mp = Input.mousePosition;
			Vector2 pos = new Vector2(mp.x, Screen.height - mp.y);
			Event e = new Event();
			e.m_screenPosition = pos;
			e.delta = pos - s_lastMouse;
			s_lastMouse = pos;

			bool keyDown = false, keyUp = false;
			if (s_keys == null)
			{
				List<KeyCode> keys = new List<KeyCode>();
				foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
					if (k != KeyCode.None && !k.ToString().StartsWith("Mouse") && !k.ToString().StartsWith("Joystick"))
						keys.Add(k);
				s_keys = keys.ToArray();
			}
			foreach (KeyCode k in s_keys)
			{
				if (Input.GetKeyDown(k)) keyDown = true;
				if (Input.GetKeyUp(k)) keyUp = true;
			}

			if (Input.GetMouseButtonDown(0))
				e.type = EventType.MouseDown;
			else if (Input.GetMouseButtonUp(0))
				e.type = EventType.MouseUp;
			else if (keyDown)
				e.type = EventType.KeyDown;
			else if (keyUp)
				e.type = EventType.KeyUp;
			else if (Input.GetMouseButton(0) && e.delta != Vector2.zero)
				e.type = EventType.MouseDrag;
			else
				e.type = EventType.Repaint;
			Event.current = e;

			if (!Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
				s_hasHot = false;
			s_typed = Input.inputString ?? "";
		}

		static Clip Top
		{
			get
			{
				if (s_clips.Count > 0) return s_clips[s_clips.Count - 1];
				Clip c = new Clip();
				c.Visible = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
				return c;
			}
		}

		// From the current group's space to unclipped space (before the matrix).
		internal static Vector2 Unclip(Vector2 p) { return p + Top.Offset; }
		internal static Vector2 ClipPoint(Vector2 p) { return p - Top.Offset; }

		internal static void PushGroup(Rect r, Vector2 scroll)
		{
			Clip top = Top;
			Clip c = new Clip();
			Vector2 origin = Unclip(new Vector2(r.x, r.y));
			c.Offset = origin - scroll;
			c.Visible = Intersect(top.Visible, new Rect(origin.x, origin.y, r.width, r.height));
			s_clips.Add(c);
		}

		internal static void PopGroup()
		{
			if (s_clips.Count > 0)
				s_clips.RemoveAt(s_clips.Count - 1);
			else
				Debug.LogError("GUI Error: You are popping more GUIClips than you pushed. Make sure they are balanced.");
		}

		static Rect Intersect(Rect a, Rect b)
		{
			float x0 = Math.Max(a.xMin, b.xMin), y0 = Math.Max(a.yMin, b.yMin);
			float x1 = Math.Min(a.xMax, b.xMax), y1 = Math.Min(a.yMax, b.yMax);
			return new Rect(x0, y0, Math.Max(0f, x1 - x0), Math.Max(0f, y1 - y0));
		}

		// The screen rect of a rect in the current group: its corners through GUI.matrix.
		internal static Rect ToScreen(Rect r)
		{
			Vector2 a = Unclip(new Vector2(r.x, r.y));
			Vector3[] corners = {
				Matrix.MultiplyPoint3x4(new Vector3(a.x, a.y, 0f)),
				Matrix.MultiplyPoint3x4(new Vector3(a.x + r.width, a.y, 0f)),
				Matrix.MultiplyPoint3x4(new Vector3(a.x, a.y + r.height, 0f)),
				Matrix.MultiplyPoint3x4(new Vector3(a.x + r.width, a.y + r.height, 0f)) };
			float x0 = corners[0].x, x1 = x0, y0 = corners[0].y, y1 = y0;
			foreach (Vector3 c in corners)
			{
				x0 = Math.Min(x0, c.x); x1 = Math.Max(x1, c.x);
				y0 = Math.Min(y0, c.y); y1 = Math.Max(y1, c.y);
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		// A rect in the current group that the open groups leave nothing of is not drawn (a negative size draws mirrored).
		static bool Visible(Rect r)
		{
			Vector2 a = Unclip(new Vector2(Math.Min(r.x, r.x + r.width), Math.Min(r.y, r.y + r.height)));
			Rect v = Intersect(Top.Visible, new Rect(a.x, a.y, Math.Abs(r.width), Math.Abs(r.height)));
			return v.width > 0f && v.height > 0f;
		}

		internal static void Record(string kind, Rect r, string text, string image)
		{
			if (!Visible(r))
				return;
			GUIRecord rec = new GUIRecord();
			rec.Kind = kind;
			rec.Rect = ToScreen(r);
			rec.Text = text;
			rec.Image = image;
			Drawn.Add(rec);
		}

		// Whether this frame's pointer lies on the rect (in the current group), inside the open groups and under no window above it.
		internal static bool Hit(Rect r)
		{
			Vector2 screen = Event.current.m_screenPosition;
			Vector3 u = Matrix.inverse.MultiplyPoint3x4(new Vector3(screen.x, screen.y, 0f));
			Vector2 un = new Vector2(u.x, u.y);
			if (!Top.Visible.Contains(un) || !r.Contains(ClipPoint(un)))
				return false;
			if (s_windowDepth == 0)
				foreach (Rect w in s_lastWindows)
					if (w.Contains(screen))
						return false;
			// In a window, the windows drawn after it (over it) last frame take the pointer first.
			for (int i = s_windowIndex + 1; s_windowDepth > 0 && i < s_lastWindows.Count; ++i)
				if (s_lastWindows[i].Contains(screen))
					return false;
			return true;
		}

		internal static int ControlID() { return ++s_controls; }

		// A control pressed and released on its rect: it takes the press (MouseDown) and is clicked on the release (MouseUp) inside it.
		internal static bool Click(Rect r, int id)
		{
			if (!Enabled)
				return false;
			Event e = Event.current;
			if (e.type == EventType.MouseDown && Hit(r))
			{
				s_hasHot = true;
				s_hotId = id;
				s_hotRect = ToScreen(r);
				e.Use();
			}
			else if (e.type == EventType.MouseUp && IsHot(r, id))
			{
				// A twin on the same rect (another control, e.g. in a window under it) leaves the release to the one pressed.
				if (s_hotId != id && !Hit(r))
					return false;
				s_hasHot = false;
				e.Use();
				return Hit(r);
			}
			return false;
		}

		internal static bool IsHot(Rect r, int id)
		{
			return s_hasHot && (s_hotId == id || s_hotRect == ToScreen(r));
		}

		internal static void ReleaseHot() { s_hasHot = false; }

		internal static void BeginWindow(Rect r)
		{
			s_windows.Add(ToScreen(r));
			s_windowIndex = s_windows.Count - 1;
			s_windowDepth++;
			PushGroup(r, Vector2.zero);
		}

		internal static void EndWindow()
		{
			PopGroup();
			s_windowDepth--;
		}

		// A text field takes the keyboard when pressed, loses it when a press lands elsewhere, and takes what is typed while it has it.
		internal static string Edit(Rect r, int id, string text, int maxLength)
		{
			Event e = Event.current;
			if (Enabled && e.type == EventType.MouseDown)
			{
				if (Hit(r))
				{
					s_hasFocus = true;
					s_focusId = id;
					s_focusRect = ToScreen(r);
					e.Use();
				}
				else if (HasFocus(r, id))
					s_hasFocus = false;
			}
			if (!Enabled || !HasFocus(r, id) || s_typed.Length == 0)
				return text;
			System.Text.StringBuilder sb = new System.Text.StringBuilder(text ?? "");
			foreach (char c in s_typed)
			{
				if (c == '\b')
				{
					if (sb.Length > 0) sb.Length--;
				}
				else if (c != '\n' && c != '\r' && (maxLength <= 0 || sb.Length < maxLength))
					sb.Append(c);
			}
			s_typed = "";
			return sb.ToString();
		}

		static bool HasFocus(Rect r, int id)
		{
			return s_hasFocus && (s_focusId == id || s_focusRect == ToScreen(r));
		}
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static Matrix4x4 matrix
		{
			get { return GUIState.Matrix; }
			set { GUIState.Matrix = value; }
		}

		public static Color color
		{
			get { return GUIState.Color; }
			set { GUIState.Color = value; }
		}

		public static bool enabled
		{
			get { return GUIState.Enabled; }
			set { GUIState.Enabled = value; }
		}

		public static int depth
		{
			get { return GUIState.Depth; }
			set { GUIState.Depth = value; }
		}

		public static GUISkin skin
		{
			get { return GUIState.Skin; }
			set { GUIState.Skin = value ?? new GUISkin(); }
		}

		static string Name(Texture t) { return t != null ? t.name : null; }

		public static void Label(Rect position, string text) { Label(position, text, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style)
		{
			GUIState.Record("Label", position, text, style.BackgroundName(false));
		}
		public static void Label(Rect position, Texture image) { Label(position, image, skin.label); }
		public static void Label(Rect position, Texture image, GUIStyle style)
		{
			GUIState.Record("Label", position, null, Name(image) ?? style.BackgroundName(false));
		}

		public static void Box(Rect position, string text) { Box(position, text, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style)
		{
			GUIState.Record("Box", position, text, style.BackgroundName(false));
		}

		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			int id = GUIState.ControlID();
			bool clicked = GUIState.Click(position, id);
			GUIState.Record("Button", position, text, style.BackgroundName(GUIState.IsHot(position, id)));
			return clicked;
		}
		public static bool Button(Rect position, Texture image) { return Button(position, image, skin.button); }
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			int id = GUIState.ControlID();
			bool clicked = GUIState.Click(position, id);
			GUIState.Record("Button", position, null, Name(image) ?? style.BackgroundName(GUIState.IsHot(position, id)));
			return clicked;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
		{
			if (image == null)	// no texture: nothing is drawn
				return;
			GUIState.Record("DrawTexture", position, null, image.name);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			string result = GUIState.Edit(position, GUIState.ControlID(), text, maxLength);
			GUIState.Record("TextField", position, result, skin.textField.BackgroundName(false));
			return result;
		}

		// The value under the press while the slider is held (the thumb centred on it), in [leftValue, rightValue].
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			Event e = Event.current;
			int id = GUIState.ControlID();
			float thumbWidth = thumb.fixedWidth > 0f ? thumb.fixedWidth : position.height;
			if (GUIState.Enabled)
			{
				bool held = false;
				if (e.type == EventType.MouseDown && GUIState.Hit(position))
				{
					GUIState.Click(position, id);
					held = true;
				}
				else if ((e.type == EventType.MouseDrag || e.type == EventType.MouseUp) && GUIState.IsHot(position, id))
				{
					held = true;
					if (e.type == EventType.MouseUp)
						GUIState.ReleaseHot();
					e.Use();
				}
				if (held)
				{
					Vector2 p = GUIUtility.ScreenToGUIPoint(e.m_screenPosition);
					float span = position.width - thumbWidth;
					float t = span > 0f ? (p.x - position.x - thumbWidth * 0.5f) / span : 0f;
					value = leftValue + Mathf.Clamp01(t) * (rightValue - leftValue);
				}
			}
			GUIState.Record("HorizontalSlider", position, value.ToString("0.##"), slider.BackgroundName(false));
			float f = rightValue != leftValue ? Mathf.Clamp01((value - leftValue) / (rightValue - leftValue)) : 0f;
			float thumbHeight = thumb.fixedHeight > 0f ? thumb.fixedHeight : position.height;
			Rect thumbRect = new Rect(position.x + f * (position.width - thumbWidth), position.y + (position.height - thumbHeight) * 0.5f, thumbWidth, thumbHeight);
			GUIState.Record("SliderThumb", thumbRect, null, thumb.BackgroundName(GUIState.IsHot(position, id)));
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			GUIState.PushGroup(position, Vector2.zero);
		}

		public static void EndGroup()
		{
			GUIState.PopGroup();
		}

		// The view rect's contents shown in position, moved by scrollPosition (kept within the contents).
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0f, Mathf.Max(0f, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0f, Mathf.Max(0f, viewRect.height - position.height));
			GUIState.Record("ScrollView", position, null, null);
			GUIState.PushGroup(position, scrollPosition + new Vector2(viewRect.x, viewRect.y));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GUIState.PopGroup();
		}

		// A window: its background, then its contents drawn by func in the window's own space; it lies over the other controls.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			return Window(id, clientRect, func, text, skin.window);
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			GUIState.Record("Window", clientRect, text, style.BackgroundName(false));
			GUIState.BeginWindow(clientRect);
			try
			{
				func(id);
			}
			finally
			{
				GUIState.EndWindow();
			}
			return clientRect;
		}

		// Windows are drawn as they are called, over what came before; nothing to reorder.
		public static void BringWindowToFront(int windowID)
		{
		}
	}

	public class GUIUtility
	{
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint)
		{
			Vector2 u = GUIState.Unclip(guiPoint);
			Vector3 s = GUIState.Matrix.MultiplyPoint3x4(new Vector3(u.x, u.y, 0f));
			return new Vector2(s.x, s.y);
		}

		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint)
		{
			Vector3 u = GUIState.Matrix.inverse.MultiplyPoint3x4(new Vector3(screenPoint.x, screenPoint.y, 0f));
			return GUIState.ClipPoint(new Vector2(u.x, u.y));
		}

		// Rotates the GUI by angle degrees around the pivot (a point of the current group).
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = GUIState.Unclip(pivotPoint);
			Vector3 pivot = new Vector3(p.x, p.y, 0f);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
