// Stand-in for NGUI 2.x widgets, atlas, tools and the UICamera event system (no drawing).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[field: SerializeField] public Color color { get; set; } = Color.white;
	public void MarkAsChanged() { }
	/// <summary>A UISprite takes its sprite's size from the atlas when the atlas knows it; otherwise nothing changes.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	[field: SerializeField] public string text { get; set; } = "";
}

public class UISprite : UIWidget
{
	[field: SerializeField] public UIAtlas atlas { get; set; }
	[field: SerializeField] public string spriteName { get; set; }

	public override void MakePixelPerfect()
	{
		UIAtlas a = atlas;
		while (a != null && a.replacement != null) a = a.replacement;
		if (a != null && spriteName != null && a.spriteSizes.TryGetValue(spriteName, out Vector2 size))
			transform.localScale = new Vector3(size.x, size.y, 1);
	}
}

public class UITexture : UIWidget
{
	[field: SerializeField] public Texture mainTexture { get; set; }
}

public class UIPanel : MonoBehaviour
{
	[field: SerializeField] public Vector4 clipRange { get; set; }
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite;
}

public class UIAtlas : MonoBehaviour
{
	[field: SerializeField] public UIAtlas replacement { get; set; }
	/// <summary>Sprite name → size in pixels (host-filled; optional).</summary>
	public Dictionary<string, Vector2> spriteSizes = new Dictionary<string, Vector2>();
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}

/// <summary>On the UI camera's object: a touch that began sends OnPress(true) to the object under it; one that ended sends OnPress(false) then OnClick.</summary>
public class UICamera : MonoBehaviour
{
	void Update()
	{
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;
		foreach (Touch t in Input.touches)
		{
			if (t.phase == TouchPhase.Began) Press(cam, t.position, true);
			else if (t.phase == TouchPhase.Ended) Press(cam, t.position, false);
		}
	}

	static void Press(Camera cam, Vector3 position, bool down)
	{
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(position), out hit, Mathf.Infinity, cam.cullingMask)) return;
		GameObject go = hit.transform.gameObject;
		go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
		if (!down) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>On the widgets' root: NGUI's pixel-perfect root. Its camera keeps the size it started with, so the root scales by the start height over the screen height and a unit stays one screen pixel after the screen turns.</summary>
public class UIRoot : MonoBehaviour
{
	float startHeight;

	void Awake() => startHeight = Screen.height;

	void Update()
	{
		float s = startHeight / Screen.height;
		transform.localScale = new Vector3(s, s, 1);
	}
}
