// Pieces more than one scene holds: the services, the persistent SoundFX, the NGUI root, the popups and the big image viewer.
using UnityEngine;
using static Build;

public static class Common
{
	/// <summary>Notification server, orientation and font controllers, touch controller and, when asked, the achievement controller.</summary>
	public static void Services(bool achievements)
	{
		Obj("notificationServer").Add<BBNotificationServer>();
		BBFontController f = Obj("fontController").Add<BBFontController>();
		f.fontKeys = new[] { "serif", "sans" };
		f.regularFonts = new[] { new Font("Serif"), new Font("Sans") };
		f.boldFonts = new[] { new Font("Serif Bold"), new Font("Sans Bold") };
		f.italicFonts = new[] { new Font("Serif Italic"), new Font("Sans Italic") };
		Obj("orientationController").Add<BBOrientationController>();
		Obj("touchController").Add<BBTouchController>();
		if (achievements) Obj("achievementController").Add<BBAchievementController>();
	}

	/// <summary>The sound manager; it survives scene loads, so it is made only once.</summary>
	public static void Sound()
	{
		if (GameObject.Find("SoundFX") != null) return;
		GameObject g = Obj("SoundFX");
		BBSoundFX fx = g.Add<BBSoundFX>();
		fx.buttonClick = Clip("buttonClick");
		fx.pageFlip = Clip("pageFlip");
		fx.theEnd = Clip("theEnd");
		fx.trade = Clip("trade");
		fx.fight = Clip("fight");
		fx.roll = Clip("roll");
		fx.combatHit = Clip("combatHit");
		fx.backgroundMusic = Clip("backgroundMusic");
		fx.battleMusic = Clip("battleMusic");
		fx.sources = new AudioSource[4];
		for (int i = 0; i < fx.sources.Length; i++) fx.sources[i] = Obj("effectSource" + i, g).Add<AudioSource>();
		fx.musicSourceBackground = Music("backgroundMusicSource", g, fx.backgroundMusic);
		fx.musicSourceCombat = Music("combatMusicSource", g, fx.battleMusic);
	}

	static BBSoundFader Music(string name, GameObject parent, AudioClip clip)
	{
		GameObject m = Obj(name, parent);
		AudioSource a = m.Add<AudioSource>();
		a.loop = true;
		a.clip = clip;
		return m.Add<BBSoundFader>();
	}

	public static Camera uiCam;

	/// <summary>The NGUI camera (UICamera, above the page camera; kept in uiCam) and the root of the widgets it shows.</summary>
	public static GameObject NGUI(string tag = null)
	{
		uiCam = Cam("uiCamera", null, 0, 0, 10, 1 << Build.UI, tag);
		uiCam.gameObject.Add<UICamera>();
		GameObject root = Obj("ui", Build.UI);
		root.Add<UIRoot>();
		return root;
	}

	/// <summary>The modal popup: a blocker behind the content label and three buttons, each closing the panel then running its action.</summary>
	public static void Popup(GameObject ui)
	{
		float w = Screen.width, h = Screen.height;
		GameObject p = Obj("popupPanel", ui, 0, 0, -50);
		BBUIPopupPanel panel = p.Add<BBUIPopupPanel>();
		BBOrientationWidgetUpdater u = p.Add<BBOrientationWidgetUpdater>();
		u.portraitPosition = u.landscapePosition = u.nonTabletPortraitPosition = p.transform.localPosition;
		GameObject view = Obj("popupView", p);
		Box(view, w, h);
		panel.popupView = view;
		panel.contentLabel = Label("popupText", view, 0, 60);
		panel.buttons = new GameObject[3];
		panel.buttonLabels = new UILabel[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject b = Obj("popupButton" + i, view, 0, -10 - 40 * i, -2);
			Box(b, w * 0.6f, 34);
			Delegate(b, p, "unpop");
			Delegate(b, null, null, false);
			panel.buttons[i] = b;
			panel.buttonLabels[i] = Label("popupButtonLabel" + i, b, 0, 0);
		}
		view.Hide();
	}

	/// <summary>The achievement popup, shown by scale; named as the game finds it.</summary>
	public static void AchievementPopup(GameObject ui)
	{
		GameObject a = Obj("BBAchievementPopup", ui, 0, Screen.height / 2f - 70, -40).Scale(0, 0);
		a.Add<BBAchievementPopup>().achievementLabel = Label("achievementText", a, 0, 0);
		// Below the top edge in either orientation.
		BBOrientationMover m = a.Add<BBOrientationMover>();
		m.portraitPosition = m.nonTabletPortraitPosition = new Vector3(0, Mathf.Max(Screen.width, Screen.height) / 2f - 70, -40);
		m.landscapePosition = new Vector3(0, Mathf.Min(Screen.width, Screen.height) / 2f - 70, -40);
	}

	/// <summary>"bigImage": a full-screen backing flag (a tap on it closes the viewer; sized to the screen as it turns) and the image canvas; it turns back from a quarter turn when the screen turns.</summary>
	public static void BigImage(GameObject ui)
	{
		GameObject g = Obj("bigImage", ui, 0, 0, -60);
		BBBigImage big = g.Add<BBBigImage>();
		g.Add<BBOrientationRotator>();
		big.blackFlag = Quad("blackFlag", g, 0, 0, 0, Screen.width, Screen.height, Color.black).gameObject;
		big.blackFlag.Add<BBOrientationSizer>();
		Box(big.blackFlag, 1, 1);
		Delegate(big.blackFlag, g, "doCloseImage");
		big.imageCanvas = Quad("imageCanvas", g, 0, 0, -1, 1, 1, Color.white).gameObject;
	}
}
