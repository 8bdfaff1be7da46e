// `show`: what the screen holds, as text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Host
{
	/// <summary>
	/// This finds every loaded object of type T and returns it typed.
	/// </summary>
	static IEnumerable<T> All<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>();

	/// <summary>
	/// The walk goes up the parent chain. It is true when t is root itself or lies anywhere below
	/// it, and false for a null t.
	/// </summary>
	static bool Under(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}

	/// <summary>Scene; pages under the page camera with their links and images; the popup; other visible labels, texts and textures; the sounds playing; the last GUI pass.</summary>
	public static void Show(TextWriter o)
	{
		o.WriteLine("scene: " + Application.loadedLevelName + " (" + Screen.width + "x" + Screen.height + ")");
		BBMasterLayout ml = Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		Camera pc = Camera.main;
		List<BBLayoutPage> shown = new List<BBLayoutPage>();
		if (ml != null && pc != null)
		{
			// These are the half-height and half-width of the orthographic view. With size 5 and
			// aspect 1.5 they are 5 and 7.5. InView compares only the centre position, not the
			// bounds.
			float hh = pc.orthographicSize, hw = hh * pc.aspect;
			Vector3 cp = pc.transform.position;
			bool InView(Component c) => Mathf.Abs(c.transform.position.x - cp.x) < hw && Mathf.Abs(c.transform.position.y - cp.y) < hh;
			// The pages in view are listed left to right.
			shown = All<BBLayoutPage>().Where(InView).OrderBy(p => p.transform.position.x).ToList();
			BBSection section = BBGameController.instance.section;
			foreach (BBLayoutPage page in shown)
			{
				o.WriteLine("page " + page.pageNumber + " of " + ml.layoutSection.pageCount() + " (section " + (section == null ? "-" : "" + section.displayID) + ")" + (page.isPlaceholder ? " placeholder" : ""));
				// Words and images are grouped into lines by rounded y, with lines written from
				// top to bottom and items left to right within a line. Adjacent styled words
				// merge, so "*very* *bold*" is written as "*very bold*".
				List<(float y, float x, string text)> items = new List<(float, float, string)>();
				foreach (BBLayoutWord w in page.GetComponentsInChildren<BBLayoutWord>())
					if (w.textMesh.text.Length > 0) items.Add((w.transform.position.y, w.transform.position.x, Styled(w)));
				foreach (BBInlineImage im in page.GetComponentsInChildren<BBInlineImage>())
					items.Add((im.transform.position.y, im.transform.position.x, "[image " + im.fullRezImageName + "]" + TapHint(im.gameObject)));
				foreach (var line in items.GroupBy(i => Mathf.RoundToInt(i.y)).OrderByDescending(g => g.Key))
					o.WriteLine("  " + string.Join(" ", line.OrderBy(i => i.x).Select(i => i.text)).Replace("* *", " ").Replace("_ _", " "));
				// Links in view are listed top to bottom, then left to right.
				foreach (BBStoryLinkAction l in page.GetComponentsInChildren<BBStoryLinkAction>().Where(InView)
					.OrderBy(l => -Mathf.RoundToInt(l.transform.position.y)).ThenBy(l => l.transform.position.x))
					o.WriteLine("  [" + string.Join(" ", l.storyLink.linkWords.Cast<string>()) + "] (" + (l.storyLink.isBlock() ? "blocked" : "active") + TapHint(l.gameObject) + ")");
			}
		}
		BBUIPopupPanel popup = Object.FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
		// The popup is listed only while its view is active. Only its active buttons are written,
		// with each button's object name as the tap target.
		if (popup != null && popup.popupView.activeInHierarchy)
		{
			o.WriteLine("popup: " + popup.contentLabel.text);
			for (int i = 0; i < popup.buttons.Length; i++)
				if (popup.buttons[i].activeSelf) o.WriteLine("  [" + popup.buttonLabels[i].text + "] (tap " + popup.buttons[i].name + ")");
		}
		// Labels inside the popup are skipped here because the popup block above has already
		// written them.
		foreach (UILabel l in All<UILabel>())
			if (l.text.Length > 0 && (popup == null || !Under(l.transform, popup.transform)) && OnScreen(l.gameObject, out _, out _))
				o.WriteLine(l.name + ": " + l.text);
		// Sprites inside a listed page are skipped. A partial alpha is written with two decimals.
		foreach (UISprite s in All<UISprite>())
			if (s.color.a > 0 && !shown.Any(p => Under(s.transform, p.transform)) && OnScreen(s.gameObject, out _, out _))
				o.WriteLine(s.name + ": sprite " + s.spriteName + (s.color.a < 1 ? " (alpha " + s.color.a.ToString("0.00") + ")" : ""));
		foreach (UITexture t in All<UITexture>())
			if (t.mainTexture != null && OnScreen(t.gameObject, out _, out _)) o.WriteLine(t.name + ": texture " + t.mainTexture.name);
		// Layout words are skipped because the page lines already hold them.
		foreach (TextMesh t in All<TextMesh>())
			if (t.text.Length > 0 && t.GetComponent<BBLayoutWord>() == null && OnScreen(t.gameObject, out _, out _))
				o.WriteLine(t.name + ": " + t.text);
		foreach (Renderer r in All<Renderer>())
			if (r.sharedMaterial != null && r.sharedMaterial.mainTexture != null && !shown.Any(p => Under(r.transform, p.transform)) && OnScreen(r.gameObject, out _, out _))
				o.WriteLine(r.name + ": texture " + (r.sharedMaterial.mainTexture.name ?? "(made in code)"));
		foreach (AudioSource a in All<AudioSource>())
			if (a.isPlaying) o.WriteLine("playing: " + a.name + " " + a.clip.name + " (volume " + a.volume.ToString("0.00") + ")");
		Dictionary<string, int> seen = new Dictionary<string, int>();
		// Repeated button texts are numbered in the order they appear. The first "Save" gets 0 and
		// no hint, while the second gets 1 and shows "(click Save 1)". Other kinds of control
		// always get 0.
		foreach (GUI.Control c in GUI.lastPass)
		{
			int n = c.kind != "Button" ? 0 : seen[c.text] = seen.TryGetValue(c.text, out int k) ? k + 1 : 0;
			o.WriteLine("gui " + c + (n > 0 ? " (click " + c.text + " " + n + ")" : ""));
		}
		if (Engine.errors.Count > 0) o.WriteLine("errors: " + Engine.errors.Count);
	}

	/// <summary>A word as shown: *bold*, _italic_ (runs of them merge into one).</summary>
	static string Styled(BBLayoutWord w)
	{
		BBFontController f = BBFontController.instance;
		// Bold is checked before italic. Without a font controller, no word gets a mark.
		string mark = f == null ? "" : f.boldFonts.Contains(w.textMesh.font) ? "*" : f.italicFonts.Contains(w.textMesh.font) ? "_" : "";
		return mark + w.textMesh.text + mark;
	}

	static string TapHint(GameObject g)
	{
		// The hint is the object's position among the targets for its name, or nothing when it is
		// not there. "(Clone)" is removed from the name that is shown.
		int i = Targets(g.name).IndexOf(g);
		return i < 0 ? "" : ": tap " + g.name.Replace("(Clone)", "") + " " + i;
	}
}
