// A plain stand-in for the Unity engine: an asset bundle is a folder; WWW reads file:// urls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		string m_Folder;

		// The art is missing: a bundle whose folder isn't there holds no files, but still gives placeholders by name.
		internal static AssetBundle CreateFromFile(string path)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.m_Folder = path;
			bundle.name = Path.GetFileName(path);
			return bundle;
		}

		// A blank asset named after the name (the art is missing).
		public Object Load(string name) { return Resources.Placeholder(typeof(Texture2D), name); }

		// Placeholders for the files in the bundle's folder, named after them.
		public Object[] LoadAll()
		{
			List<Object> found = new List<Object>();
			if (!Directory.Exists(m_Folder))
				return found.ToArray();
			string[] files = Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories);
			Array.Sort(files, StringComparer.Ordinal);
			foreach (string file in files)
				if (!file.EndsWith(".meta"))
					found.Add(Resources.Placeholder(Resources.KindOf(file), Path.GetFileNameWithoutExtension(file)));
			return found.ToArray();
		}

		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}

	// A download; here only file:// urls of asset bundles (folders), read at once.
	public class WWW : IDisposable
	{
		public string url;
		AssetBundle m_AssetBundle;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://"))
				m_AssetBundle = AssetBundle.CreateFromFile(url.Substring("file://".Length));
		}

		public AssetBundle assetBundle { get { return m_AssetBundle; } }

		public void Dispose() { m_AssetBundle = null; }
	}
}
