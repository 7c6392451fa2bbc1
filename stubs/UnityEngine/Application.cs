// A plain stand-in for the Unity engine: levels (through the host's Player.LevelLoader), platform, paths and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
	}

	public static class Application
	{
		static int s_PendingLevel = -1;
		static bool s_PendingAdditive;
		static int s_LoadedLevel;
		// While the level loader runs, Awake waits until the whole level exists, as in Unity.
		internal static bool s_Loading;

		// The level loads at the start of the next frame: then what DontDestroyOnLoad didn't keep is destroyed
		// and the host's level loader creates the level.
		public static void LoadLevel(int index)
		{
			s_PendingLevel = index;
			s_PendingAdditive = false;
		}
		public static void LoadLevelAdditive(int index)
		{
			s_PendingLevel = index;
			s_PendingAdditive = true;
		}
		public static bool isLoadingLevel { get { return s_PendingLevel >= 0; } }
		public static int loadedLevel { get { return s_LoadedLevel; } }
		public static string loadedLevelName { get { return Player.LevelName != null ? Player.LevelName(s_LoadedLevel) : ""; } }

		internal static void CompleteLevelLoad()
		{
			if (s_PendingLevel < 0)
				return;
			int level = s_PendingLevel;
			s_PendingLevel = -1;
			if (!s_PendingAdditive)
			{
				foreach (GameObject go in Player.s_Objects.ToArray())
					if (go.transform.parent == null && !go.m_KeepOnLoad)
						go.EngineDestroy();
				Time.LevelLoaded();
			}
			s_LoadedLevel = level;
			if (Player.LevelLoader == null)
				return;
			s_Loading = true;
			try
			{
				Player.LevelLoader(level);
			}
			finally
			{
				s_Loading = false;
			}
			foreach (GameObject go in Player.s_Objects.ToArray())
				if (go.transform.parent == null)
					go.Awaken();
		}

		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool runInBackground;

		// As a Windows player's "<exe folder>/<Game>_Data": here "<program folder>/Data".
		public static string dataPath { get { return AppContext.BaseDirectory.Replace('\\', '/').TrimEnd('/') + "/Data"; } }
		// The working folder.
		public static string temporaryCachePath { get { return Directory.GetCurrentDirectory().Replace('\\', '/'); } }

		public static void Quit()
		{
			Player.Quit = true;
			foreach (GameObject go in Player.s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour)
						Player.Send(c, "OnApplicationQuit");
		}
	}
}
