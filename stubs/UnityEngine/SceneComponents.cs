// Stand-in for UnityEngine's built-in components: Renderer, MeshRenderer, TextMesh, Camera, Collider, BoxCollider, AudioSource.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] Material shared;
		bool own;

		/// <summary>This renderer's own Material (copied from the shared one on first use).</summary>
		public Material material
		{
			get { if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; } return shared; }
			set { shared = value; own = false; }
		}
		public Material sharedMaterial { get => shared; set { shared = value; own = false; } }

		/// <summary>A TextMesh's text bounds, else a unit square scaled by lossyScale, centred on the position.</summary>
		public Bounds bounds
		{
			get
			{
				TextMesh tm = gameObject.GetComponent<TextMesh>();
				if ((object)tm != null) return tm.Bounds();
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	/// <summary>Fixed advance: each character is 0.5 * characterSize * fontSize/10 wide, each line characterSize * fontSize/10 high (fontSize 0 = 16).</summary>
	public class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; } = "";
		[field: SerializeField] public Font font { get; set; }
		[field: SerializeField] public int fontSize { get; set; }
		[field: SerializeField] public FontStyle fontStyle { get; set; }
		[field: SerializeField] public float characterSize { get; set; } = 1;
		[field: SerializeField] public float lineSpacing { get; set; } = 1;

		internal Bounds Bounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float unit = characterSize * (fontSize > 0 ? fontSize : 16) / 10f;
			Vector3 s = transform.lossyScale;
			return new Bounds(transform.position, new Vector3(Math.Abs(longest * 0.5f * unit * s.x), Math.Abs(lines.Length * unit * s.y), 0));
		}
	}

	/// <summary>Every camera is orthographic: screen (sx, sy) ↔ world x = cam.x + (sx - pixel centre x) * orthographicSize / (pixelHeight / 2), same for y.</summary>
	public class Camera : Behaviour
	{
		[field: SerializeField] public float orthographicSize { get; set; } = 5;
		[field: SerializeField] public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		[field: SerializeField] public float depth { get; set; }
		[field: SerializeField] public int cullingMask { get; set; } = -1;

		public float pixelWidth => rect.width * Screen.width;
		public float pixelHeight => rect.height * Screen.height;
		public float aspect => pixelWidth / pixelHeight;
		public void Render() { }

		/// <summary>The first live, enabled camera tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera mainCamera => main;

		/// <summary>Live, enabled cameras by depth.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Object o in Engine.Live(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
				Camera[] a = list.ToArray();
				Array.Sort(a, (x, y) => x.depth.CompareTo(y.depth));
				return a;
			}
		}

		float Unit => orthographicSize / (pixelHeight / 2);
		Vector2 Centre => new Vector2(rect.x * Screen.width + pixelWidth / 2, rect.y * Screen.height + pixelHeight / 2);

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 c = transform.position;
			Vector2 m = Centre;
			return new Ray(new Vector3(c.x + (position.x - m.x) * Unit, c.y + (position.y - m.y) * Unit, c.z), Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			Vector2 m = Centre;
			return new Vector3(m.x + (position.x - c.x) / Unit, m.y + (position.y - c.y) / Unit, position.z - c.z);
		}
	}

	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
		[field: SerializeField] public Vector3 center { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float started;
		bool playing;
		[field: SerializeField] public AudioClip clip { get; set; }
		[field: SerializeField] public float volume { get; set; } = 1;
		[field: SerializeField] public float pitch { get; set; } = 1;
		[field: SerializeField] public bool loop { get; set; }

		/// <summary>True for clip.length / pitch seconds of game time after Play (always while looping).</summary>
		public bool isPlaying => playing && clip != null && (loop || Time.time < started + clip.length / pitch);

		public void Play()
		{
			Debug.Log("sound: " + gameObject.name + " plays " + (clip == null ? "nothing" : clip.name));
			started = Time.time;
			playing = true;
		}
		public void Stop() => playing = false;
	}
}
