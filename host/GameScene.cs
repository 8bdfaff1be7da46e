// Scenes 3 and 4: the game scene; newGame adds BBCharacterReset (a new adventure), game continues the saved one.
// Each area is built in its own file (GameScene*.cs) from the objects made here.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static float W, H;
	static GameObject ui, menu, topButtons, bottomButtons, cheatButtons, nonGameButtons;
	static UIAtlas atlas;
	static Font uiFont;

	public static void Create(bool newGame)
	{
		W = Screen.width;
		H = Screen.height;
		if (newGame) Obj("characterReset").Add<BBCharacterReset>();
		Common.Services(true);
		Obj("sceneLoader").Add<BBSceneLoadController>();
		Common.Sound();
		atlas = Atlas();
		uiFont = new Font("UI");
		ui = Common.NGUI();
		// The settings, inventory and bookmark panels: parked right of the screen; the page buttons' "menu" button slides
		// them in with a BBCombatSheetSlider (no tilt) and the panel's "close" button out again.
		menu = Obj("menu", ui, 2 * W, 0);
		BBCombatSheetSlider menuSlider = menu.Add<BBCombatSheetSlider>();
		menuSlider.skewAngle = menuSlider.slideOffset = 0;
		Reading();
		PopupDice();
		Combat();
		Inventory();
		Settings();
		DebugEditor();
	}
}
