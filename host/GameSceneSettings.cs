// Bookmarks, the fader, font size and style, sound and the page buttons (save, tweet, free choice, heal, back), the desktop menu, the full-screen image.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static void Settings()
	{
		// Bookmarks: one entry per save; a tap asks, through the popup, whether to go back to it. The list hangs from the
		// bottom edge, below the usable items' buttons, so it stays on screen as the screen turns.
		GameObject bottom = Obj("menuBottom", menu, 0, -H / 2);
		bottom.Add<BBOrientationEdger>().edge = BBFrameEdge.SOUTH_CENTER;
		GameObject list = Obj("bookmarks", bottom, 0, 90);
		BBBookmarkListDisplay bl = list.Add<BBBookmarkListDisplay>();
		bl.note = Label("bookmarkNote", list, 0, 20, "No bookmarks yet").gameObject;
		bl.spacing = 30;
		GameObject item = Prefab("bookmark", UI);
		Box(item, W * 0.6f, 26);
		BBBookmarkItemDisplay bd = item.Add<BBBookmarkItemDisplay>();
		bd.label = Label("bookmark", item, 0, 0);
		Delegate(item, item, "buttonDidPress");
		bl.bookmarkPrefab = item;
		// A used bookmark slides the panel out.
		menu.Add<BBSettingsPanelCloser>();

		// "SimpleFader": a full-screen quad seen only through its own camera, off until a fade needs it.
		GameObject fader = Quad("SimpleFader", null, 0, 30000, 0, W, H, Color.clear).gameObject;
		fader.layer = Fader;
		fader.Add<BBOrientationSizer>();
		BBSimpleFader sf = fader.Add<BBSimpleFader>();
		sf.fadeCamera = Cam("faderCamera", fader, 0, 0, 20, 1 << Fader);
		sf.fadeCamera.enabled = false;

		GameObject sizeLabel = Label("fontSize", topButtons, -90, 0).gameObject;
		Button("fontSmaller", topButtons, -126, 0, "A-", 32).Add<BBFontSizeAdjustmentAction>().fontAdjustmentStep = -1;
		Button("fontBigger", topButtons, -54, 0, "A+", 32).Add<BBFontSizeAdjustmentAction>().fontAdjustmentStep = 1;
		foreach (BBFontSizeAdjustmentAction a in topButtons.GetComponentsInChildren<BBFontSizeAdjustmentAction>()) a.fontSizeLabel = sizeLabel.GetComponent<UILabel>();
		UILabel styleName = Label("fontStyleName", topButtons, 50, 0);
		styleName.gameObject.Add<BBLabelContent>();
		Button("fontStyle", topButtons, 10, 0, "Aa", 32).Add<BBFontStyleAdjustmentAction>().fontStyleLabel = styleName;
		Button("saveButton", topButtons, 116, 0, "Save", 44, 28, typeof(BBSaveGameAction));
		GameObject menuButton = Button("menuButton", cheatButtons, 0, 0, "Menu");
		Delegate(menuButton, menu, "showCombatSheet");
		// The inventory lists and the stat labels are filled anew on every show.
		foreach (BBInventoryCategory c in menu.GetComponentsInChildren<BBInventoryCategory>()) Delegate(menuButton, c.gameObject, "updateDisplay");
		foreach (BBInventoryItemQuantity q in menu.GetComponentsInChildren<BBInventoryItemQuantity>()) Delegate(menuButton, q.gameObject, "updateDisplay");
		Delegate(menuButton, list, "updateDisplay");
		GameObject corner = Obj("menuCorner", menu, W / 2, H / 2);
		corner.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_EAST;
		Delegate(Button("closeMenuButton", corner, -30, -20, "Close"), menu, "hideCombatSheet");

		BBButtonPlacement placement = bottomButtons.Add<BBButtonPlacement>();
		placement.freeChoiceButton = Button("freeChoiceButton", bottomButtons, -100, 0, "Choose");
		placement.healMeButton = Button("healButton", bottomButtons, 0, 0, "Heal");
		placement.backButton = Button("backButton", bottomButtons, 100, 0, "Back");
		// Not one of the sliding groups: it slides in on the last page of a section with a tweet (on iPhone), out when they move.
		Button("tweetButton", ui, W / 2 + 30, -H / 2 + 70, "Tweet").Add<BBTwitterButtonToggler>().movementDistance = new Vector3(-60, 0, 0);
		Button("muteButton", cheatButtons, -60, 0, "Mute", 44, 28, typeof(BBNotificationAction));
		Button("testButton", cheatButtons, 60, 0, "Test", 44, 28, typeof(BBTestAction));
		BBNotificationAction flip = Button("flipButton", cheatButtons, 120, 0, ">", 32).Add<BBNotificationAction>();
		flip.notification = "BBFlipForward";
		flip.notifyOnDown = true;
		Button("nextPageButton", nonGameButtons, 100, 0, ">", 32).Add<BBNotificationAction>().notification = "BBFlipForward";

		// Desktop menu: its camera hides it on request and shows it again when a popup closes.
		GameObject desktop = Obj("desktopMenu", Menu);
		Camera menuCam = Cam("menuCamera", desktop, 0, 0, 15, 1 << Menu);
		menuCam.gameObject.Add<BBDesktopMenuHide>();
		Delegate(Button("hideMenu", desktop, W / 2 - 22, H / 2 - 14, "Hide", 40, 20), menuCam.gameObject, "toggleVisible");

		// Full-screen image, parked far off and seen through its own camera: the cover button turns the camera on and shows
		// the image; a tap on it fades it out and destroys it (its camera too).
		GameObject full = Obj("fullScreenImage", null, 0, 40000);
		full.layer = Popup;
		Box(full, W, H);
		BBFullScreenImage fi = full.Add<BBFullScreenImage>();
		fi.popupCamera = Cam("popupCamera", full, 0, 0, 18, 1 << Popup);
		fi.popupCamera.enabled = false;
		fi.imageName = "altCover";
		fi.blackBackdrop = Quad("fullScreenBackdrop", full, 0, 0, 0, W, H, Color.clear).gameObject.Add<BBSimpleFader>();
		fi.blackBackdrop.fadeCamera = fi.popupCamera;
		fi.imageFader = Quad("fullScreenFader", full, 0, 0, -1, W, H, Color.clear).gameObject.Add<BBSimpleFader>();
		fi.image = Obj("fullScreenPicture", full, 0, 0, -2).Add<BBInlineImage>();
		fi.image.listedImageSize = new Vector2(640, 960);
		fi.image.imageRenderer = Quad("picture", fi.image.gameObject, 0, 0, 0, 1, 1, Color.white);
		GameObject cover = Button("coverButton", cheatButtons, -120, 0, "Cover", 40);
		Delegate(cover, fi.blackBackdrop.gameObject, "turnOnCamera");
		Delegate(cover, full, "showImage");
	}
}
