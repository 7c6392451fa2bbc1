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
	}
}
