// The start: stands in for Unity. Registers the scenes, loads scene 0, runs frames and turns each command line into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>Scene names by index, as the game loads them.</summary>
	public static readonly string[] scenes = { "loader", "mainMenu", "editor", "newGame", "game" };
	/// <summary>Game time run after each command.</summary>
	public static float settle = 2.5f;

	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("GAMEBOOK_DATA") ?? "host-data";
		int w = 320, h = 480;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
			else if (args[i] == "--size")
			{
				string[] s = args[++i].Split('x');
				w = int.Parse(s[0]);
				h = int.Parse(s[1]);
			}
		}
		return Run(Console.In, Console.Out, Path.GetFullPath(data), w, h);
	}

	/// <summary>Fresh engine, data folder and screen; the scenes registered (nothing loaded).</summary>
	public static void Setup(string dataDir, int w = 320, int h = 480)
	{
		Engine.Reset();
		Application.persistentDataPath = dataDir;
		Resize(w, h);
		Engine.ClearScenes();
		Engine.RegisterScene("loader", LoaderScene.Create);
		Engine.RegisterScene("mainMenu", MainMenuScene.Create);
		Engine.RegisterScene("editor", EditorScene.Create);
		Engine.RegisterScene("newGame", () => GameScene.Create(true));
		Engine.RegisterScene("game", () => GameScene.Create(false));
	}

	/// <summary>Loads scene 0 and runs frames until it has handed over to the next scene (the intro takes a few seconds).</summary>
	public static void Boot()
	{
		Application.LoadLevel(0);
		for (int i = 0; i < 10 && Application.loadedLevel == 0; i++) Engine.Run(settle);
		Engine.Run(settle);
	}

	/// <summary>Starts the game, then runs the commands; 0 on quit or end of input.</summary>
	public static int Run(TextReader input, TextWriter output, string dataDir, int w = 320, int h = 480)
	{
		Setup(dataDir, w, h);
		Boot();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			output.WriteLine("> " + line);
			if (line == "quit") return 0;
			string error;
			try { error = Command(line, output); }
			catch (Exception e) { error = e.Message; }
			if (error != null) output.WriteLine("error: " + error);
			output.Flush();
		}
		return 0;
	}

	/// <summary>Runs one command; null when it went through, else what went wrong.</summary>
	public static string Command(string line, TextWriter output)
	{
		string[] a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(a[0].Length).Trim();
		switch (a[0])
		{
			case "show": Show(output); return null;
			case "tap":
				if (a.Length < 2) return "tap <object name> [index] [left|right]";
				int index = a.Length > 2 && int.TryParse(a[2], out int n) ? n : 0;
				string region = a.Length > 2 && !int.TryParse(a[a.Length - 1], out _) ? a[a.Length - 1] : null;
				return Then(Tap(a[1], index, region, output));
			case "swipe": return a.Length == 2 ? Then(Swipe(a[1])) : "swipe left|right|up|down";
			case "click":
				string label = rest;
				if (a.Length > 2 && int.TryParse(a[a.Length - 1], out int nth)) label = rest.Substring(0, rest.LastIndexOf(' ')).TrimEnd();
				else nth = 0;
				if (GUI.lastPass.Count(c => c.kind == "Button" && c.text == label) <= nth) return "no GUI button " + rest;
				GUI.Click(label, nth);
				return Then(null);
			case "type":
				if (a.Length < 2 || !int.TryParse(a[1], out int area)) return "type <n> <text>";
				if (GUI.lastPass.Count(c => c.kind == "TextArea") <= area) return "no GUI text area " + area;
				GUI.Type(area, rest.Substring(a[1].Length).TrimStart().Replace("\\n", "\n"));
				return Then(null);
			case "wait":
				if (a.Length != 2 || !float.TryParse(a[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "wait <seconds>";
				Engine.Run(s);
				return null;
			case "rotate":
				if (a.Length != 3 || !int.TryParse(a[1], out int w) || !int.TryParse(a[2], out int h)) return "rotate <width> <height>";
				Resize(w, h);
				return Then(null);
			case "scene":
				if (Array.IndexOf(scenes, rest) < 0) return "no scene " + rest + " (" + string.Join(", ", scenes) + ")";
				Application.LoadLevel(rest);
				return Then(null);
			case "pref": return a.Length < 3 ? "pref <key> <value>" : Then(Pref(a[1], rest.Substring(a[1].Length).Trim()));
		}
		return "unknown command: " + a[0];
	}

	static string Then(string error)
	{
		Engine.Run(settle);
		return error;
	}

	static void Resize(int w, int h)
	{
		Screen.width = w;
		Screen.height = h;
		Screen.orientation = w > h ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		Input.deviceOrientation = w > h ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
	}

	/// <summary>Stores a setting as a settings switch would: int, float or string; sound switches tell the game.</summary>
	static string Pref(string key, string value)
	{
		if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) PlayerPrefs.SetInt(key, i);
		else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) PlayerPrefs.SetFloat(key, f);
		else PlayerPrefs.SetString(key, value);
		if ((key == "BBSoundEffectsOn" || key == "BBMusicOn") && BBNotificationServer.instance != null)
			BBNotificationServer.instance.postNotification("BBSoundSettingsChanged");
		return null;
	}

	// Touches

	/// <summary>The enabled camera (highest depth first) that sees this layer.</summary>
	public static Camera CameraFor(GameObject g) => Camera.allCameras.Reverse().FirstOrDefault(c => (c.cullingMask & (1 << g.layer)) != 0);

	/// <summary>Where the object shows on screen through the camera that sees it; false when off screen or shrunk away.</summary>
	public static bool OnScreen(GameObject g, out Vector2 p, out Camera cam)
	{
		p = Vector2.zero;
		cam = CameraFor(g);
		if (cam == null) return false;
		Vector3 s = g.transform.lossyScale;
		BoxCollider box = g.GetComponent<BoxCollider>();
		Vector3 c = g.transform.position + (box == null ? Vector3.zero : Vector3.Scale(box.center, s));
		p = cam.WorldToScreenPoint(c);
		return Math.Abs(s.x) > 0.01f && Math.Abs(s.y) > 0.01f && p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height;
	}

	static bool Named(GameObject g, string name) => g.name == name || g.name == name + "(Clone)";

	/// <summary>The visible tappable objects of this name (a clone's "(Clone)" may be left out), top to bottom, left to right.</summary>
	public static List<GameObject> Targets(string name)
	{
		List<(GameObject g, Vector2 p)> found = new List<(GameObject, Vector2)>();
		foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			if (c.enabled && Named(c.gameObject, name) && OnScreen(c.gameObject, out Vector2 p, out _)) found.Add((c.gameObject, p));
		return found.OrderBy(t => -Mathf.RoundToInt(t.p.y)).ThenBy(t => t.p.x).Select(t => t.g).ToList();
	}

	/// <summary>A screen point on the object (in its middle half, or its left or right quarter when asked) where a touch really lands on it.</summary>
	static Vector2 TouchPoint(GameObject g, string region, out string covered)
	{
		OnScreen(g, out Vector2 c, out Camera cam);
		BoxCollider box = g.GetComponent<BoxCollider>();
		Vector3 s = Vector3.Scale(box.size, g.transform.lossyScale);
		float unit = cam.orthographicSize / (cam.pixelHeight / 2);
		float hw = Math.Abs(s.x) / unit / 2, hh = Math.Abs(s.y) / unit / 2;
		float x0 = region == "left" ? c.x - hw * 0.75f : region == "right" ? c.x + hw * 0.75f : c.x;
		for (int j = 0; j <= 8; j++)
			for (int i = 0; i <= 8; i++)
			{
				float dx = (i % 2 == 0 ? 1 : -1) * (i + 1) / 2 * hw / (region == null ? 10 : 20);
				float dy = (j % 2 == 0 ? 1 : -1) * (j + 1) / 2 * hh / 5;
				Vector2 p = new Vector2(x0 + dx, c.y + dy);
				if (p.x >= 0 && p.y >= 0 && p.x < Screen.width && p.y < Screen.height && BBTouchController.objectAtPoint(p) == g) { covered = null; return p; }
			}
		GameObject other = BBTouchController.objectAtPoint(new Vector2(x0, c.y));
		covered = other == null ? "nothing" : other.name;
		return new Vector2(x0, c.y);
	}

	static void Touch(Vector2 p, TouchPhase phase)
	{
		Input.SetTouches(new Touch { fingerId = 0, position = p, phase = phase });
		Engine.Step();
	}

	static string Tap(string name, int index, string region, TextWriter output)
	{
		List<GameObject> list = Targets(name);
		if (index >= list.Count) return list.Count == 0 ? "no visible " + name : "only " + list.Count + " visible " + name;
		Vector2 p = TouchPoint(list[index], region, out string covered);
		if (covered != null) output.WriteLine("note: the touch on " + name + " lands on " + covered);
		Touch(p, TouchPhase.Began);
		Touch(p, TouchPhase.Ended);
		return null;
	}

	static string Swipe(string direction)
	{
		Vector2 d = direction == "left" ? new Vector2(-100, 0) : direction == "right" ? new Vector2(100, 0)
			: direction == "up" ? new Vector2(0, 100) : direction == "down" ? new Vector2(0, -100) : Vector2.zero;
		if (d.magnitude == 0) return "swipe left|right|up|down";
		List<GameObject> nav = Targets("navStrip");
		if (nav.Count == 0) return "no visible navStrip";
		Vector2 p = TouchPoint(nav[0], null, out string covered);
		Touch(p, TouchPhase.Began);
		Touch(p + d, TouchPhase.Moved);
		Touch(p + d, TouchPhase.Ended);
		return covered == null ? null : "the swipe starts on " + covered;
	}
}
