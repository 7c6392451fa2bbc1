// A plain stand-in for the Unity engine: GUI styles and skins hold what the game sets.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public enum ScaleMode
	{
		StretchToFill, ScaleAndCrop, ScaleToFit
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left; this.right = right; this.top = top; this.bottom = bottom;
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		/// <summary>
		/// Only the normal and active states exist in this stub; Unity's GUIStyle also has hover,
		/// focused and the on states.
		/// </summary>
		public GUIStyleState active = new GUIStyleState();
		public Font font;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;
		public float fixedWidth;
		public float fixedHeight;
		public RectOffset overflow = new RectOffset();

		public GUIStyle() { }

		// Name of the background the style draws (the active one while the control is held).
		internal string BackgroundName(bool held)
		{
			Texture2D t = held && active.background != null ? active.background : normal.background;
			return t != null ? t.name : null;
		}
	}

	public class GUISkin
	{
		public Font font;
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle box = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle window = new GUIStyle();

		public GUISkin()
		{
			label.wordWrap = true;
			button.alignment = TextAnchor.MiddleCenter;
			box.alignment = TextAnchor.UpperCenter;
			window.alignment = TextAnchor.UpperCenter;
		}
	}
}
