// A plain stand-in for the Unity engine: the GUI event of this frame, built from the input.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		mouseDown = 0,
		mouseUp = 1,
		mouseDrag = 3,
		keyDown = 4,
		keyUp = 5
	}

	public class Event
	{
		/// <summary>
		/// Set from the start, even outside OnGUI, where Unity gives null.
		/// </summary>
		static Event s_current = new Event();

		public EventType type = EventType.Repaint;
		public Vector2 delta;
		// Where the pointer is, in screen GUI coordinates (y from the top).
		internal Vector2 m_screenPosition;

		public static Event current
		{
			get { return s_current; }
			set { s_current = value; }
		}

		// The pointer in the current GUI space (after GUI.matrix and the open groups).
		public Vector2 mousePosition
		{
			get { return GUIUtility.ScreenToGUIPoint(m_screenPosition); }
		}

		public void Use()
		{
			type = EventType.Used;
		}
	}
}
