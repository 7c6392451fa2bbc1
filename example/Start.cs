// The start program: does the host's part that Unity's player and scene files did. It builds level 0, hands the
// engine stand-in a level loader (Levels.cs), then runs frames and reads commands from standard input, one a line:
//   frames N | tap X Y | drag X1 Y1 X2 Y2 | key NAME | hold NAME N | tilt X Y Z | text STRING | screen | quit
// and, for what no menu reaches: scene NAME (a scene transit, e.g. scene Premium) and
// call METHOD ARGS... (a public call of the current scene, e.g. call AskForBuyItem 8001 3).
// Started with the arguments `track N` it runs track N's level with GameStarter instead of level 0 (the track harness),
// with `checker` the AI car checker's level.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Start
{
	public static void Main(string[] args)
	{
		Levels.Install();
		if (args.Length == 2 && args[0] == "track")
		{
			Levels.StartTrack(int.Parse(args[1]));
			Run(1);
		}
		else if (args.Length == 1 && args[0] == "checker")
		{
			Levels.StartChecker();
			Run(1);
		}
		else
		{
			Application.LoadLevel(0);
			Run(1);
			Levels.RegisterParts();
		}
		string line;
		while (!Player.Quit && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith("#"))
				continue;
			string rest = word.Length > 1 ? word[1] : "";
			switch (word[0])
			{
				case "frames":
					Run(int.Parse(rest));
					break;
				case "tap":
				case "drag":
					// A touch down at each point in turn, a frame each, then up.
					float[] points = Numbers(rest);
					for (int i = 0; i + 1 < points.Length; i += 2)
					{
						Player.TouchDown(points[i], points[i + 1]);
						Run(1);
					}
					Player.TouchUp();
					Run(1);
					break;
				case "key":
					Hold(rest, 1);
					break;
				case "hold":
					string[] kn = rest.Split(' ');
					Hold(kn[0], int.Parse(kn[1]));
					break;
				case "tilt":
					float[] g = Numbers(rest);
					Player.Tilt(g[0], g[1], g[2]);
					Run(1);
					break;
				case "text":
					Player.TypeText(rest);
					Run(1);
					break;
				case "scene":
					ClientMain.PushTransitScene((ESceneID)Enum.Parse(typeof(ESceneID), "EScene_" + rest, true));
					Run(1);
					break;
				case "call":
					Call(rest.Split(' '));
					Run(1);
					break;
				case "screen":
					PrintScreen();
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("? " + line);
					break;
			}
		}
	}

	static float[] Numbers(string text)
	{
		return Array.ConvertAll(text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), w => float.Parse(w, CultureInfo.InvariantCulture));
	}

	// N frames, paced in real time so that the game's wall-clock waits pass.
	static void Run(int frames)
	{
		for (int i = 0; i < frames && !Player.Quit; ++i)
		{
			Player.Frame();
			Thread.Sleep((int)(Player.FrameTime * 1000f));
		}
	}

	static void Hold(string name, int frames)
	{
		KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
		Player.KeyDown(key);
		Run(frames);
		Player.KeyUp(key);
		Run(1);
	}

	// A public method of the current scene, its arguments converted from text; prints what it returns.
	static void Call(string[] words)
	{
		object scene = ClientMain.GetSceneMgr().GetCurrentScene();
		foreach (MethodInfo m in scene.GetType().GetMethods())
		{
			ParameterInfo[] p = m.GetParameters();
			if (m.Name != words[0] || p.Length != words.Length - 1)
				continue;
			object[] args = new object[p.Length];
			for (int i = 0; i < p.Length; ++i)
			{
				Type t = p[i].ParameterType.IsByRef ? p[i].ParameterType.GetElementType() : p[i].ParameterType;
				args[i] = t.IsEnum ? Enum.Parse(t, words[i + 1]) : Convert.ChangeType(words[i + 1], t, CultureInfo.InvariantCulture);
			}
			Console.WriteLine(words[0] + " -> " + m.Invoke(scene, args));
			return;
		}
		Console.WriteLine("? no " + words[0] + " with " + (words.Length - 1) + " arguments on " + scene.GetType().Name);
	}

	// What the last frame drew: one line per GUI call.
	static void PrintScreen()
	{
		Console.WriteLine("--- screen (level " + Application.loadedLevel + " " + Application.loadedLevelName + ") ---");
		foreach (GUIRecord r in Player.Drawn)
		{
			string text = string.IsNullOrEmpty(r.Text) ? "" : " \"" + r.Text.Replace("\n", "\\n") + "\"";
			string image = string.IsNullOrEmpty(r.Image) ? "" : " [" + r.Image + "]";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,-10} {1,4:0} {2,4:0} {3,4:0}x{4,-4:0}{5}{6}",
				r.Kind, r.Rect.x, r.Rect.y, r.Rect.width, r.Rect.height, text, image));
		}
		Console.WriteLine("---");
	}
}
