using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using System.Threading;
using UnityEngine;
using Xunit;

// The game shares static state and the working folder: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does (example/Levels.cs), in a fresh temporary working folder.
public static class GameHost
{
	public static string Folder;
	static bool s_Isolated = false;	// set in a fresh load by InFreshGame

	// The game keeps its state in statics, as a process does: a test that starts it begins with
	// `if (GameHost.Isolate()) return;`, which runs that test again in a fresh load of the game's assemblies.
	public static bool Isolate([CallerMemberName] string test = null)
	{
		if (s_Isolated)
			return false;
		// Frame 1 is the test method that called Isolate. Its class is loaded again.
		InFreshGame(new StackFrame(1).GetMethod().DeclaringType, test);
		return true;
	}

	// Runs a test class's method in a fresh load of the game's assemblies (e.g. a second start of the program).
	public static void InFreshGame(Type declaring, string method, params object[] args)
	{
		AssemblyLoadContext context = new GameContext();
		Assembly tests = context.LoadFromAssemblyPath(typeof(GameHost).Assembly.Location);
		// Sets the flag in the new load's copy of GameHost, not in this one, so the rerun's
		// Isolate returns false.
		tests.GetType(typeof(GameHost).FullName).GetField("s_Isolated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Type type = tests.GetType(declaring.FullName);
		try
		{
			// Instance and non-public members are both searched, so the internal follow-up methods
			// can be run. Each call gets a new instance.
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), args);
		}
		catch (TargetInvocationException e)
		{
			// Rethrows the test's own exception with its stack, so xunit reports the failed assert
			// and not a TargetInvocationException.
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			// The context is collectible (base(true)), so each load's statics go away with it.
			context.Unload();
		}
	}

	// Loads the game, the engine stand-in, the start program and the tests anew; the rest is shared.
	class GameContext : AssemblyLoadContext
	{
		public GameContext() : base(true) { }
		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			// These four assemblies load afresh, so their statics start anew. Returning null falls
			// back to the default context, which is shared.
			if (name.Name == "Program" || name.Name == "UnityEngine" || name.Name == "Example" || name.Name == "Tests")
				return LoadFromAssemblyPath(path);
			return null;
		}
	}

	public static void Boot()
	{
		// Each Boot without a folder gets a new empty temporary folder.
		Boot(Directory.CreateTempSubdirectory("game").FullName);
	}

	// Starts in the given folder (a second start reads what the first one saved).
	public static void Boot(string folder)
	{
		Folder = folder;
		// The game reads and writes its files relative to the current folder.
		Directory.SetCurrentDirectory(folder);
		Levels.Install();
		Application.LoadLevel(0);
		Player.Frame();
		Levels.RegisterParts();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !Player.Quit; ++i)
			Player.Frame();
	}

	// Frames paced in real time, for the game's wall-clock waits.
	public static void Seconds(float seconds)
	{
		// Counts game time by FrameTime and sleeps each frame's length, so that wall-clock timers
		// move too.
		for (float t = 0f; t < seconds && !Player.Quit; t += Player.FrameTime)
		{
			Player.Frame();
			Thread.Sleep((int)(Player.FrameTime * 1000f));
		}
	}

	public static void Tap(float x, float y)
	{
		Player.TouchDown(x, y);
		Player.Frame();
		Player.TouchUp();
		Player.Frame();
	}

	// Taps the middle of the first control of the last frame that shows this text, or this image.
	public static void Tap(string textOrImage)
	{
		GUIRecord r = Find(textOrImage);
		Assert.True(r != null, "not on the screen: " + textOrImage);
		Tap(r.Rect.x + r.Rect.width / 2f, r.Rect.y + r.Rect.height / 2f);
	}

	public static GUIRecord Find(string textOrImage)
	{
		// Returns the first match, or null when nothing drawn matches.
		foreach (GUIRecord r in Player.Drawn)
			if (r.Text == textOrImage || r.Image == textOrImage)
				return r;
		return null;
	}

	public static ESceneID Scene
	{
		get { return ClientMain.GetSceneMgr().GetCurSceneID(); }
	}

	// Runs frames until the scene is the given one (a level load takes a frame or two).
	public static void WaitFor(ESceneID scene, int maxFrames = 300)
	{
		for (int i = 0; i < maxFrames && Scene != scene; ++i)
			Player.Frame();
		Assert.Equal(scene, Scene);
	}

	// From the title screen to the main menu, creating the driver on a first start.
	public static void SignIn()
	{
		Frames(10);
		Tap(480, 320);
		WaitFor(ESceneID.EScene_Home);
		Frames(30);
		// On a first start the menu gives way to the new-driver scene within those frames.
		if (Scene == ESceneID.EScene_NewUser)
		{
			Frames(10);
			Tap("OK");
			Frames(10);
			Tap("OK");
			WaitFor(ESceneID.EScene_Home);
			Frames(30);
		}
	}
}
