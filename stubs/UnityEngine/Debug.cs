// A plain stand-in for the Unity engine: Debug writes to standard error.
using System;

namespace UnityEngine
{
	public class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		// There is no scene view: a debug ray is drawn nowhere.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
