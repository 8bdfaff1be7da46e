// Stand-in for UnityEngine's Time, Screen, Input, Application, Debug, Gizmos, Handheld and Physics (all fed by the host).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static float levelStart;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float timeSinceLevelLoad => time - levelStart;
	}

	/// <summary>Plain settable statics; defaults 320x480 portrait, 160 dpi.</summary>
	public static class Screen
	{
		public static int width { get; set; } = 320;
		public static int height { get; set; } = 480;
		public static float dpi { get; set; } = 160;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool fullScreen { get; set; }
		public static bool showCursor { get; set; } = true;
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// refreshRate is fixed at 60 here; Unity reports the display's actual rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions { get; set; } = { new Resolution { width = 320, height = 480, refreshRate = 60 } };
		/// <summary>
		/// preferredRefreshRate is ignored here; Unity passes it on to the display.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	/// <summary>Touches set by the host last for one frame (the next Step); as in Unity (simulateMouseWithTouches), the first touch is also mouse button 0.</summary>
	public static class Input
	{
		static Touch[] current = new Touch[0];
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;
		public static Touch[] touches => (Touch[])current.Clone();
		public static int touchCount => current.Length;
		public static Touch GetTouch(int index) => current[index];
		public static Vector3 mousePosition => current.Length > 0 ? (Vector3)current[0].position : Vector3.zero;
		public static bool GetMouseButtonDown(int button) => Mouse(button, TouchPhase.Began);
		public static bool GetMouseButtonUp(int button) => Mouse(button, TouchPhase.Ended);
		public static bool GetMouseButton(int button) => button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
		static bool Mouse(int button, TouchPhase phase) => button == 0 && current.Length > 0 && current[0].phase == phase;

		public static void SetTouches(params Touch[] touches) => current = touches ?? new Touch[0];
		internal static void EndFrame() => current = new Touch[0];
	}

	public static class Application
	{
		static string dataPath;
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.OSXPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		public static readonly List<string> openedURLs = new List<string>();

		/// <summary>Default: env GAMEBOOK_DATA, else ./host-data; created on demand. Setting it re-reads PlayerPrefs.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAMEBOOK_DATA") ?? "host-data");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		/// <summary>
		/// Only logs and records the URL here; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); openedURLs.Add(url); }
		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		public static void LoadLevel(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index);
		public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestLoad(Engine.SceneIndex(name));
	}

	/// <summary>Writes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Empty here; Unity draws these in the Scene view.
		/// </summary>
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			// Returns at once after logging here; on a device Unity plays the movie full screen
			// first.
			Debug.Log("movie: " + path);
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>Hits enabled colliders of live objects in the mask whose x/y rectangle holds the ray origin; nearest in z wins.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1)
		{
			// Unlike Unity, ray.direction and object rotation are ignored, and distance is
			// compared with the z gap alone rather than the length along the ray.
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Component c in Engine.comps)
			{
				if (!(c is Collider col) || !col.enabled || c.destroyed || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.live) continue;
				BoxCollider box = c as BoxCollider;
				Vector3 s = c.transform.lossyScale, p = c.transform.position;
				Vector3 size = box == null ? Vector3.one : box.size, center = box == null ? Vector3.zero : box.center;
				float cx = p.x + center.x * s.x, cy = p.y + center.y * s.y;
				float hw = Math.Abs(size.x * s.x) / 2, hh = Math.Abs(size.y * s.y) / 2;
				float z = p.z + center.z * s.z, d = Math.Abs(z - ray.origin.z);
				if (Math.Abs(ray.origin.x - cx) > hw || Math.Abs(ray.origin.y - cy) > hh || d > distance || d >= best) continue;
				best = d;
				hitInfo = new RaycastHit { collider = col };
			}
			return (object)hitInfo.collider != null;
		}
	}
}
