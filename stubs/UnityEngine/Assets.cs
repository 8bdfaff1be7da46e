// Stand-in for UnityEngine's Resources and asset types (TextAsset, Texture, Texture2D, AudioClip, Material, Font).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>Load(path) finds Resources/path.* next to the built assemblies: .txt → TextAsset, .png → Texture2D, .wav → AudioClip; else null.</summary>
	public static class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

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
				case ".txt": return new TextAsset(File.ReadAllBytes(f)) { name = name };
				// Only the name is set; unlike Unity's texture, no pixels or size come from the
				// file.
				case ".png": return new Texture2D { name = name };
				case ".wav": return new AudioClip { name = name, length = AudioClip.WavLength(File.ReadAllBytes(f)) };
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] bytes;
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public string text => Encoding.UTF8.GetString(bytes);
	}

	public class Texture : Object
	{
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Texture2D() { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		/// <summary>
		/// SetPixel and Apply do nothing here, while Unity writes the pixel and uploads the
		/// changes.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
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
		/// <summary>
		/// Copies only name, colour and main texture; Unity's copy also takes the shader and every
		/// property.
		/// </summary>
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
	}

	public class Font : Object
	{
		public Material material { get; set; } = new Material();
		public Font(string name) { this.name = name; }
	}
}
