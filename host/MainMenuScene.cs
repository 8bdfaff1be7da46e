// Scene 1: achievement wall, art gallery with the big image viewer, cloud book update, restore button, settings and effects.
using System;
using UnityEngine;
using static Build;

public static class MainMenuScene
{
	/// <summary>
	/// Creates the main menu in one pass. Every size below is fixed from the screen size at build
	/// time. On an 800x600 screen, for example, the title may be at most 760 wide, and the progress
	/// bar is 760 by 8.
	/// </summary>
	public static void Create()
	{
		float w = Screen.width, h = Screen.height;
		Common.Services(true);
		Common.Sound();
		UIAtlas atlas = Atlas();
		GameObject ui = Common.NGUI("MainCamera");
		Font font = new Font("Menu");

		GameObject backdrop = Obj("menuBackdrop", ui, 0, 0, 20);
		backdrop.Add<UITexture>();
		// The backdrop stays pinned to the top of the screen. The resolution component chooses
		// among the low, standard and high textures loaded on the next lines.
		backdrop.Add<BBOrientationMainMenuBackdrop>().pegToTopOfScreen = true;
		BBOrientationResolutionTexture rt = backdrop.Add<BBOrientationResolutionTexture>();
		rt.lowRezTexture = Resources.Load("Textures/menuBackdropLOW") as Texture;
		rt.standardRezTexture = Resources.Load("Textures/menuBackdropSD") as Texture;
		rt.highRezTexture = Resources.Load("Textures/menuBackdropHD") as Texture;

		// What sits along the top and bottom edges rides on an edger, so it keeps to the edge as the screen turns.
		GameObject top = Obj("menuTop", ui, 0, h / 2), bottom = Obj("menuBottom", ui, 0, -h / 2);
		top.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_CENTER;
		bottom.Add<BBOrientationEdger>().edge = BBFrameEdge.SOUTH_CENTER;
		// The title starts empty. Its text comes from the config entry bookTitle.
		BBConfigTextMesh title = Text("title", top, 0, -24, "", font, 10).gameObject.Add<BBConfigTextMesh>();
		title.configKey = "bookTitle";
		title.textColor = Color.white;
		title.maxWidth = w - 40;
		Text("subtitle", top, 0, -44, "A gamebook", new Font("Subtitle"), 6).gameObject.Add<BBFadeIn>();

		// Achievement wall: six slots laid out as a table, filled in the configured order.
		GameObject wall = Obj("achievementWall", ui, 0, h / 2 - 60, 0, typeof(BBAchievementViewController));
		BBOrientationTable table = wall.Add<BBOrientationTable>();
		table.portraitBounds = new Bounds(Vector3.zero, new Vector3(w, 160, 0));
		table.landscapeBounds = new Bounds(Vector3.zero, new Vector3(w, 160, 0));
		// Each cell is a third of the width less a 40 margin, so the six buttons fill two rows of
		// three. On a 640-wide screen each cell is 200 by 70, and the two rows (140) fit inside
		// the 160-high bounds.
		table.portraitCellSize = table.landscapeCellSize = new Vector2((w - 40) / 3, 70);
		BBOrientationScaler scaler = wall.Add<BBOrientationScaler>();
		// In landscape the whole wall is drawn at 80% size.
		scaler.landscapeScale = new Vector3(0.8f, 0.8f, 1);
		for (int i = 0; i < 6; i++)
		{
			GameObject b = Button("achievementButton", wall, 0, 0, null, 90, 64);
			BBAchievementButton ab = b.Add<BBAchievementButton>();
			ab.mySprite = Sprite("thumbnail", b, 0, 6, "achReady", atlas);
			// Each achievement thumbnail starts hidden.
			ab.mySprite.gameObject.Hide();
			ab.myLabel = Label("achievementName", b, 0, -24);
		}

		// Art gallery: colour and plain thumbnails of the image achievements, and the alternative cover.
		GameObject gallery = Obj("gallery", ui, 0, -40, 0, typeof(BBArtGalleryViewController), typeof(BBOrientationDragContents));
		string[][] thumbs = { new[] { "imgGate", "thumbGate_col" }, new[] { "imgTower", "thumbTower_col" } };
		// Each image gets two buttons. i / 2 picks the image pair and an even i marks the colour
		// one, so the buttons are imgGate colour, imgGate plain, imgTower colour and imgTower
		// plain, at x = -120, -56, 8 and 72.
		for (int i = 0; i < 4; i++)
		{
			GameObject b = Button("galleryButton", gallery, -120 + 64 * i, 0, null, 60, 60);
			BBBotZArtGalleryButton gb = b.Add<BBBotZArtGalleryButton>();
			gb.achievementID = thumbs[i / 2][0];
			gb.isColor = i % 2 == 0;
			gb.mySprite = Sprite("thumbnail", b, 0, 0, thumbs[i / 2][1], atlas);
			gb.mySprite.gameObject.Hide();
			// Only colour buttons get a name label, so each image shows its name once.
			if (gb.isColor) gb.label = Label("galleryName", b, 0, -36);
		}
		// At x = 136 the cover sits one 64-unit step right of the last thumbnail.
		GameObject cover = Button("galleryCover", gallery, 136, 0, null, 44, 60, typeof(BBOrientationImageRotator));
		BBGalleryCoverButton cb = cover.Add<BBGalleryCoverButton>();
		cb.achievementID = "achHero";
		cb.thumbImageName = "altCoverThumb";
		// forceBigTexture is the full-size image loaded from Resources for the cover.
		cb.forceBigTexture = Resources.Load("GAML/sampleImages/altCover") as Texture;
		cb.mySprite = Sprite("thumbnail", cover, 0, 0, "altCoverThumb", atlas);
		cb.mySprite.gameObject.Hide();
		Common.BigImage(ui);

		// Cloud update of the book from the bookstore (GAMEBOOK_BOOKSTORE, else a local address).
		BBCloudDownload cloud = Obj("cloudDownload", bottom, 0, 60).Add<BBCloudDownload>();
		// The environment variable GAMEBOOK_BOOKSTORE overrides the default address, so a
		// different store needs no rebuild.
		cloud.bookURL = Environment.GetEnvironmentVariable("GAMEBOOK_BOOKSTORE") ?? "http://127.0.0.1:8765/books/";
		// Both sets use the same config key, gamebookPrefix, and start from base version 1.
		cloud.bookConfigSets = new[] {
			new CloudConfigSet { bookID = "sample", bookKey = "gamebookPrefix", baseVersion = 1 },
			new CloudConfigSet { bookID = "sample.fr", bookKey = "gamebookPrefix", baseVersion = 1 } };
		cloud.statusLabel = Label("cloudStatus", cloud.gameObject, 0, 0);
		// The dim backdrop (60% black) and the progress bar both start hidden. The bar sits at z
		// -55, in front of the backdrop at -30.
		cloud.bigBlackThing = Quad("cloudBackdrop", ui, 0, 0, -30, w, h, new Color(0, 0, 0, 0.6f)).gameObject.Hide();
		cloud.progressBar = Obj("progressBar", ui, 0, -h / 2 + 80, -55).Scale(w - 40, 8).Hide();
		cloud.progressObject = Quad("progress", cloud.progressBar, 0, 0, 0, 1, 1, Color.white).gameObject;

		Button("restoreAchievements", bottom, -80, 24, "Restore", 80, 28, typeof(BBLoadGameCenterAchieves), typeof(BBOrientationHider));
		GameObject more = Button("moreBooks", bottom, 80, 24, "More books", 80, 28, typeof(BBMoveOnPress));
		// The link is read from the config when the scene is built, not when the button is
		// pressed.
		more.Add<BBLoadExternalURLAction>().url = BBConfigManager.instance.stringForKey("moreBooksLink");
		more.Add<BBLogEventAction>().param = "moreBooks";
		// While pressed, the button moves 3 units down.
		more.GetComponent<BBMoveOnPress>().movementVector = new Vector3(0, -3, 0);
		Button("clickSound", bottom, 0, 24, "Click", 60, 28).Add<BBPlaySoundAction>().clip = Clip("buttonClick");
		// The mute button is activated only on the macOS, Windows and Linux players.
		Button("muteButton", top, -w / 2 + 30, -20, "Mute", 44, 24, typeof(BBNotificationAction)).Add<BBPlatformSpecifcActivator>().platforms =
			new[] { RuntimePlatform.OSXPlayer, RuntimePlatform.WindowsPlayer, RuntimePlatform.LinuxPlayer };
		GameObject tablet = Obj("tabletOnly", ui);
		tablet.Add<BBOrientationTabletActivator>().activateWhenTablet = true;
		// On tablets the note keeps to the bottom edge as the screen turns.
		BBOrientationTabletMover note = Label("tabletNote", tablet, 0, -h / 2 + 44, "Tablet edition").gameObject.Add<BBOrientationTabletMover>();
		// Portrait measures from the longer side and landscape from the shorter. On 640x960, for
		// example, the note sits at y -436 in portrait and -276 in landscape.
		note.portraitPosition = new Vector3(0, -Mathf.Max(w, h) / 2 + 44, 0);
		note.landscapePosition = new Vector3(0, -Mathf.Min(w, h) / 2 + 44, 0);
		TextMesh fps = Text("fps", bottom, w / 2 - 30, 6, "", font, 4);
		fps.gameObject.Add<BBFps>().textMesh = fps;
		Obj("divider", ui, 0, -70, 0, typeof(BBUISpacer), typeof(BBOrientationRotator)).Add<BBRotationFrame>().zValue = 5;
		// A full-screen black quad at z -80 fades out when the scene starts.
		Quad("splash", ui, 0, 0, -80, w, h, Color.black).gameObject.Add<BBFade>().fadeOnStart = true;
		Quad("spinningDie", bottom, w / 2 - 20, 60, 0, 16, 16, Color.white).gameObject.Add<BBDynamicTexture>();
		// Applies the screen size again and reloads the scene.
		Delegate(Button("resolutionButton", top, w / 2 - 20, -20, "Res", 24, 24), Obj("gameScreen", ui, 0, 0, 0, typeof(BBGameScreen)), "SetResolution");
		Camera uiCam = Common.uiCam;
		// The camera dump is added but left off.
		uiCam.gameObject.Add<BBCameraDump>().enabled = false;
		// The flash effect starts off. The lightning component holds it, along with the thunder
		// source it plays.
		ImageEffectBase flash = uiCam.gameObject.Add<ImageEffectBase>();
		flash.enabled = false;
		BBLightningEffect lightning = Obj("lightning", ui).Add<BBLightningEffect>();
		lightning.effect = flash;
		lightning.thunder = lightning.gameObject.Add<AudioSource>();
		lightning.thunder.clip = Clip("thunder");
		lightning.gameObject.Add<BBOrientationRotationStretcher>();

		// Both popups are built last, after everything else under the UI root.
		Common.Popup(ui);
		Common.AchievementPopup(ui);
	}
}
