// A plain stand-in for the Unity engine: Resources reads text assets from the Resources folder beside the program,
// gives registered prefabs (Player.RegisterPrefab), and blank placeholders for the missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".bytes" };

		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		// Without a type: a text asset, a prefab, or a placeholder of the kind its file tells; null when there is none.
		public static Object Load(string path)
		{
			Object found = LoadText(path);
			if (found == null)
				found = Player.FindPrefab(path);
			if (found == null)
			{
				string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
				if (Directory.Exists(dir))
					foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
						if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
							return Placeholder(KindOf(file), path);
			}
			return found;
		}

		public static Object Load(string path, Type type)
		{
			if (typeof(TextAsset).IsAssignableFrom(type))
				return LoadText(path);
			if (type == typeof(GameObject))
				return Player.FindPrefab(path);
			return Placeholder(type, path);
		}

		// Placeholders for the files in Resources/<path>, named after them.
		public static Object[] LoadAll(string path)
		{
			List<Object> found = new List<Object>();
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
					if (!file.EndsWith(".meta"))
						found.Add(Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/')));
			}
			foreach (Object o in found)
				o.name = o.name.Substring(o.name.LastIndexOf('/') + 1);
			return found.ToArray();
		}

		static TextAsset LoadText(string path)
		{
			foreach (string ext in s_TextExtensions)
			{
				string file = Path.Combine(Folder, path + ext);
				if (File.Exists(file))
				{
					TextAsset asset = new TextAsset();
					asset.name = Path.GetFileName(path);
					asset.m_Text = File.ReadAllText(file);
					return asset;
				}
			}
			return null;
		}

		// The kind of asset a file holds, from its extension (an image when it doesn't say).
		internal static Type KindOf(string file)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".ttf": case ".otf": case ".fontsettings": return typeof(Font);
				case ".wav": case ".ogg": case ".mp3": case ".aif": return typeof(AudioClip);
				case ".mat": return typeof(Material);
				default: return typeof(Texture2D);
			}
		}

		// A blank asset of the asked type, named after its path.
		internal static Object Placeholder(Type type, string name)
		{
			if (type == typeof(Texture) || type == typeof(Object))
				type = typeof(Texture2D);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
