// Stand-in for UnityEngine's Resources and asset types (TextAsset, Texture, Texture2D, AudioClip, Material, Font).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Load(path) finds root/path.* : .txt/.json/.bytes → TextAsset, .png/.jpg → Texture2D, .wav/.ogg/.mp3 → AudioClip; else null.</summary>
	public static class Resources
	{
		static string rootPath;
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>Default: the Resources folder next to the built assemblies.</summary>
		public static string root
		{
			get => rootPath ?? (rootPath = Path.Combine(AppContext.BaseDirectory, "Resources"));
			set { rootPath = value; cache.Clear(); }
		}

		public static Object Load(string path)
		{
			if (cache.TryGetValue(path, out Object found)) return found;
			string full = Path.Combine(root, path), dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string f in files)
					if (string.Equals(Path.GetFileNameWithoutExtension(f), file, StringComparison.OrdinalIgnoreCase) && (found = FromFile(f, file)) != null) break;
			}
			return cache[path] = found;
		}

		static Object FromFile(string f, string name)
		{
			switch (Path.GetExtension(f).ToLowerInvariant())
			{
				case ".txt": case ".json": case ".bytes": return new TextAsset(File.ReadAllBytes(f)) { name = name };
				case ".png": case ".jpg": case ".jpeg": Texture2D t = Texture2D.FromBytes(File.ReadAllBytes(f)); t.name = name; return t;
				case ".wav": case ".ogg": case ".mp3": return new AudioClip { name = name, length = AudioClip.WavLength(File.ReadAllBytes(f)) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }

		/// <summary>Size from a PNG header; anything else is 256x256.</summary>
		internal static Texture2D FromBytes(byte[] b)
		{
			if (b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]);
			return new Texture2D(256, 256);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1;

		/// <summary>Seconds from a WAV header; 1 for anything else.</summary>
		internal static float WavLength(byte[] b)
		{
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF") return 1;
			int byteRate = 0;
			for (int i = 12; i + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt " && i + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, i + 16);
				else if (id == "data" && byteRate > 0) return (float)size / byteRate;
				if (size < 0) break;
				i += 8 + size + (size & 1);
			}
			return 1;
		}
	}

	public class Material : Object
	{
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
		public Material() { }
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}
