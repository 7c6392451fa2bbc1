// A plain stand-in for the Unity engine: the game clock, advanced by the player loop one frame at a time.
namespace UnityEngine
{
	public static class Time
	{
		static float s_Time;
		static float s_LevelLoadTime;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 1f / 30f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return Player.FrameTime * s_TimeScale; } }
		public static float fixedDeltaTime { get { return s_FixedDeltaTime; } set { s_FixedDeltaTime = value; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value; } }
		public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

		internal static void Advance(float frameTime) { s_Time += frameTime * s_TimeScale; }
		internal static void LevelLoaded() { s_LevelLoadTime = s_Time; }
	}
}
