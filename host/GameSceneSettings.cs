// Bookmarks, the fader, font size and style, sound and the page buttons (save, tweet, free choice, heal, back).
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static void Settings()
	{
		// Bookmarks: one entry per save; a tap asks, through the popup, whether to go back to it.
		GameObject list = Obj("bookmarks", menu, 0, -H / 2 + 120);
		BBBookmarkListDisplay bl = list.Add<BBBookmarkListDisplay>();
		bl.note = Label("bookmarkNote", list, 0, 20, "No bookmarks yet").gameObject;
		bl.spacing = 30;
		GameObject item = Prefab("bookmark", UI);
		Box(item, W * 0.6f, 26);
		BBBookmarkItemDisplay bd = item.Add<BBBookmarkItemDisplay>();
		bd.label = Label("bookmark", item, 0, 0);
		Delegate(item, item, "buttonDidPress");
		bl.bookmarkPrefab = item;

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
		Button("fontStyle", topButtons, 10, 0, "Aa", 32).Add<BBFontStyleAdjustmentAction>().fontStyleLabel = Label("fontStyleName", topButtons, 50, 0);
		Button("saveButton", topButtons, 116, 0, "Save", 44, 28, typeof(BBSaveGameAction));
		Delegate(Button("menuButton", cheatButtons, 0, 0, "Menu"), menu, "showCombatSheet");
		Delegate(Button("closeMenuButton", menu, W / 2 - 30, H / 2 - 20, "Close"), menu, "hideCombatSheet");

		BBButtonPlacement placement = bottomButtons.Add<BBButtonPlacement>();
		placement.freeChoiceButton = Button("freeChoiceButton", bottomButtons, -100, 0, "Choose");
		placement.healMeButton = Button("healButton", bottomButtons, 0, 0, "Heal");
		placement.backButton = Button("backButton", bottomButtons, 100, 0, "Back");
		Button("tweetButton", bottomButtons, W / 2 + 30, 30, "Tweet").Add<BBTwitterButtonToggler>().movementDistance = new Vector3(-60, 0, 0);
		Button("muteButton", cheatButtons, -60, 0, "Mute", 44, 28, typeof(BBNotificationAction));
		Button("testButton", cheatButtons, 60, 0, "Test", 44, 28, typeof(BBTestAction));
		Button("nextPageButton", nonGameButtons, 100, 0, ">", 32).Add<BBNotificationAction>().notification = "BBFlipForward";
	}
}
