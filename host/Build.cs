// Makes scene objects and prefabs in code, as Unity's scene files and inspector would.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Build
{
	/// <summary>Layers: pages and their words, links and images; NGUI widgets; the page-flip overlay; the fader; the desktop menu; the full-screen image.</summary>
	public const int Page = 8, UI = 9, Overlay = 10, Fader = 11, Menu = 12, Popup = 13;

	/// <summary>An object under parent (taking its layer unless one is given) at a local position, with components.</summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, params Type[] comps)
	{
		GameObject g = new GameObject(name);
		if (parent != null) { g.transform.parent = parent.transform; g.layer = parent.layer; }
		g.transform.localPosition = new Vector3(x, y, z);
		foreach (Type t in comps) g.AddComponent(t);
		return g;
	}

	public static GameObject Obj(string name, int layer, string tag = null)
	{
		GameObject g = new GameObject(name) { layer = layer };
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>An asset root: never live, only copied with Instantiate.</summary>
	public static GameObject Prefab(string name, int layer)
	{
		GameObject g = Engine.NewPrefab(name);
		g.layer = layer;
		return g;
	}

	public static T Add<T>(this GameObject g) where T : Component => g.AddComponent<T>();
	public static GameObject Scale(this GameObject g, float x, float y) { g.transform.localScale = new Vector3(x, y, 1); return g; }
	public static GameObject Hide(this GameObject g) { g.SetActive(false); return g; }

	public static BoxCollider Box(GameObject g, float w, float h)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 1);
		return b;
	}

	/// <summary>An orthographic camera showing one pixel per unit at the current screen height.</summary>
	public static Camera Cam(string name, GameObject parent, float x, float y, float depth, int layers, string tag = null)
	{
		GameObject g = Obj(name, parent, x, y, -100);
		if (tag != null) g.tag = tag;
		Camera c = g.AddComponent<Camera>();
		c.orthographicSize = Screen.height / 2f;
		c.depth = depth;
		c.cullingMask = layers;
		return c;
	}

	public static UILabel Label(string name, GameObject parent, float x, float y, string text = "")
	{
		UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	/// <summary>A tappable button with a caption label of the same name.</summary>
	public static GameObject Button(string name, GameObject parent, float x, float y, string caption, float w = 44, float h = 28, params Type[] comps)
	{
		GameObject b = Obj(name, parent, x, y, -1, comps);
		Box(b, w, h);
		if (caption != null) Label(name, b, 0, 0, caption);
		return b;
	}

	public static UISprite Sprite(string name, GameObject parent, float x, float y, string spriteName, UIAtlas atlas)
	{
		UISprite s = Obj(name, parent, x, y).AddComponent<UISprite>();
		s.atlas = atlas;
		s.spriteName = spriteName;
		s.MakePixelPerfect();
		return s;
	}

	public static MeshRenderer Quad(string name, GameObject parent, float x, float y, float z, float w, float h, Color color)
	{
		MeshRenderer r = Obj(name, parent, x, y, z).Scale(w, h).AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material { color = color };
		return r;
	}

	public static TextMesh Text(string name, GameObject parent, float x, float y, string text, Font font, float scale = 8)
	{
		TextMesh t = Obj(name, parent, x, y).Scale(scale, scale).AddComponent<TextMesh>();
		t.text = text;
		t.font = font;
		return t;
	}

	public static AudioClip Clip(string name) => Resources.Load("Media/soundFX/" + name) as AudioClip;

	public static BBDelegateAction Delegate(GameObject g, GameObject target, string action, bool locked = true)
	{
		BBDelegateAction d = g.AddComponent<BBDelegateAction>();
		d.delegateObject = target;
		d.delegateAction = action;
		d.disallowDelegateChange = locked;
		return d;
	}

	/// <summary>The sprite atlas with the pixel size of every sprite the game names.</summary>
	public static UIAtlas Atlas()
	{
		UIAtlas a = Prefab("atlas", UI).AddComponent<UIAtlas>();
		foreach (string k in new[] { "Arrow", "Block", "Skill", "Fight", "Trade", "Roll" })
		{
			a.spriteSizes["link" + k] = new Vector2(24, 24);
			a.spriteSizes["link" + k + "Off"] = new Vector2(24, 24);
		}
		foreach (string k in new[] { "achReady", "achFirstBlood", "achWolfSlayer", "achHaggler", "achHero", "achClassicWin" })
			a.spriteSizes[k] = new Vector2(96, 96);
		foreach (string k in new[] { "thumbGate_col", "thumbGate" }) a.spriteSizes[k] = new Vector2(128, 96);
		foreach (string k in new[] { "thumbTower_col", "thumbTower" }) a.spriteSizes[k] = new Vector2(96, 128);
		a.spriteSizes["altCoverThumb"] = new Vector2(96, 144);
		a.spriteSizes["pageDot"] = new Vector2(8, 8);
		a.spriteSizes["slash"] = new Vector2(60, 60);
		a.spriteSizes["spacer"] = new Vector2(120, 6);
		a.spriteSizes["pageEdge"] = new Vector2(40, 480);
		return a;
	}
}
