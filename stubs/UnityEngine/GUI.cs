// Stand-in for UnityEngine's immediate-mode GUI: records each OnGUI pass; the host clicks buttons and types into text areas.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>One call of the pass: kind is Box, Label, Button, TextArea or ScrollView.</summary>
		public class Control
		{
			public string kind, text;
			public Rect rect;
			public override string ToString() => kind + " \"" + text + "\" " + rect;
		}

		static List<Control> pass;
		static string click;
		static int clickSkip;
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		static int areas;

		public static GUISkin skin { get; set; } = new GUISkin();
		/// <summary>The controls of the last complete OnGUI pass, in call order.</summary>
		public static List<Control> lastPass { get; private set; } = new List<Control>();

		/// <summary>In the next pass, the index-th Button (0-based) with this text returns true (once).</summary>
		public static void Click(string label, int index = 0) { click = label; clickSkip = index; }
		/// <summary>In the next pass, the n-th TextArea (0-based, call order) returns text (once).</summary>
		public static void Type(int n, string text) => typed[n] = text;

		internal static void BeginPass() { pass = new List<Control>(); areas = 0; }
		internal static void EndPass() { lastPass = pass; pass = null; click = null; typed.Clear(); }
		internal static void Clear() { pass = null; click = null; typed.Clear(); lastPass = new List<Control>(); skin = new GUISkin(); }

		static void Add(string kind, Rect rect, string text) => pass?.Add(new Control { kind = kind, rect = rect, text = text });

		public static void Box(Rect position, string text) => Add("Box", position, text);
		public static void Label(Rect position, string text) => Add("Label", position, text);
		public static void Label(Rect position, string text, GUIStyle style) => Add("Label", position, text);

		public static bool Button(Rect position, string text)
		{
			if (pass == null) return false;
			Add("Button", position, text);
			if (click == null || click != text || clickSkip-- > 0) return false;
			click = null;
			return true;
		}

		public static string TextArea(Rect position, string text)
		{
			if (pass == null) return text;
			if (typed.TryGetValue(areas++, out string t)) { typed.Remove(areas - 1); text = t; }
			Add("TextArea", position, text);
			return text;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Add("ScrollView", position, null);
			return scrollPosition;
		}
		public static void EndScrollView() { }
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle textArea { get; set; } = new GUIStyle();

		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle();
			return s;
		}
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }

		/// <summary>15 px a line; a line holds width/7 characters; at least one line.</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			int perLine = System.Math.Max(1, (int)(width / 7)), lines = 0;
			foreach (string l in (content.text ?? "").Split('\n')) lines += System.Math.Max(1, (l.Length + perLine - 1) / perLine);
			return 15 * lines;
		}
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}
}
