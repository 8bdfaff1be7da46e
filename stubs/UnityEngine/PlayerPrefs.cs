// Stand-in for UnityEngine's PlayerPrefs: kept in PlayerPrefs.txt (key<TAB>type<TAB>value lines) under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, (string type, string value)> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static CultureInfo Inv => CultureInfo.InvariantCulture;

		static Dictionary<string, (string type, string value)> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, (string, string)>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3) prefs[Unescape(p[0])] = (p[1], Unescape(p[2]));
					}
				return prefs;
			}
		}

		internal static void Reload() => prefs = null;

		static string Get(string key, string type) => Prefs.TryGetValue(key, out var e) && e.type == type ? e.value : null;
		/// <summary>
		/// Each change is written to the file at once, whereas Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		static void Set(string key, string type, string value) { Prefs[key] = (type, value); Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "int"); return v == null ? defaultValue : int.Parse(v, Inv); }
		public static float GetFloat(string key, float defaultValue = 0) { string v = Get(key, "float"); return v == null ? defaultValue : float.Parse(v, Inv); }
		public static string GetString(string key, string defaultValue = "") => Get(key, "string") ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(Inv));
		public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", Inv));
		public static void SetString(string key, string value) => Set(key, "string", value ?? "");
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() { Prefs.Clear(); Save(); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (var kv in Prefs) sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.type).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
