/*
 * Debug helpers whose calls are kept only when DEV_VERSION is defined; their bodies are empty, so
 * they output nothing either way.
 */
using UnityEngine;
using System.Diagnostics;

public class BODebug
{
	[Conditional("DEV_VERSION") ]
	public static void Assert (bool result)
	{
	}

	[Conditional("DEV_VERSION") ]
	public static void Assert (bool result, string msg)
	{
	}

	[Conditional("DEV_VERSION") ]
	public static void Log (object message)
	{
	}

	[Conditional("DEV_VERSION") ]
	public static void LogError (object message)
	{
	}

	[Conditional("DEV_VERSION") ]
	public static void LogWarning (object message)
	{
	}
}
