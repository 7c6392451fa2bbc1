// A plain stand-in for the Unity engine: a 960x640 screen.
namespace UnityEngine
{
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static bool showCursor = true;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

		// The screen stays 960x640.
		public static void SetResolution(int width, int height, bool fullscreen) { }
	}
}
