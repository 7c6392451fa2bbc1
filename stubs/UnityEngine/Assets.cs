// A plain stand-in for the Unity engine: the asset classes. The game's art is missing, so these are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>
	/// Blank assets: a texture keeps its pixels in memory and can encode them as PNG, and a
	/// material keeps its properties in a dictionary.
	/// </summary>
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		internal Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels == null || m_Pixels.Length == 0)
				return Color.clear;
			return m_Pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}
		public void SetPixel(int x, int y, Color color)
		{
			if (m_Pixels != null && x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}
		// Nothing to upload: there is no graphics card here.
		public void Apply() { }

		// Reads the active render target; nothing is ever rendered here, so the pixels read are blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					SetPixel(destX + x, destY + y, Color.clear);
		}

		// The pixels as a PNG file (8-bit RGBA, rows from the top).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = GetPixel(x, y);
						z.Write(new byte[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
					}
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			List<byte> header = new List<byte>();
			header.AddRange(BigEndian(width));
			header.AddRange(BigEndian(height));
			header.AddRange(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float v) { return (byte)Math.Max(0, Math.Min(255, (int)Math.Round(v * 255f))); }
		static byte[] BigEndian(int v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] t = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(BigEndian(data.Length), 0, 4);
			s.Write(t, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte[] part in new byte[][] { t, data })
				foreach (byte b in part)
				{
					crc ^= b;
					for (int k = 0; k < 8; k++)
						crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		// The render target that ReadPixels reads.
		public static RenderTexture active;

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			// Each call makes a new texture and ReleaseTemporary does nothing, unlike Unity, which
			// pools temporary render textures.
			RenderTexture rt = new RenderTexture();
			rt.width = width;
			rt.height = height;
			return rt;
		}
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Font : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Shader : Object
	{
		// A shader by its name (no shader code here).
		public static Shader Find(string name)
		{
			// Any name gives a shader in this stub, unlike Unity, which returns null for a shader
			// it can't find.
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	// Material properties by name; a new material has the plain shader's "_Color" and "_MainTex".
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, object> m_Properties = new Dictionary<string, object>();

		internal Material()
		{
			m_Properties["_Color"] = Color.white;
			m_Properties["_MainTex"] = null;
		}
		public Material(Shader shader) : this()
		{
			this.shader = shader;
		}
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_Properties = new Dictionary<string, object>(source.m_Properties);
		}

		public Color color { get { return (Color)m_Properties["_Color"]; } set { m_Properties["_Color"] = value; } }
		public Texture mainTexture { get { return (Texture)m_Properties["_MainTex"]; } set { m_Properties["_MainTex"] = value; } }
		/// <summary>
		/// True only for _Color, _MainTex and names set by SetMatrix, unlike Unity, where the
		/// material's shader decides.
		/// </summary>
		public bool HasProperty(string propertyName) { return m_Properties.ContainsKey(propertyName); }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { m_Properties[propertyName] = matrix; }
	}

	public class TextAsset : Object
	{
		internal string m_Text;
		public string text { get { return m_Text; } }
	}
}
