// The popup panel, the achievement popup and "DiceThrower" with its four dice.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static void PopupDice()
	{
		Common.Popup(ui);
		Common.AchievementPopup(ui);
		GameObject g = Obj("DiceThrower", ui, 0, 110, -45);
		BBDiceThrower thrower = g.Add<BBDiceThrower>();
		BBOrientationMover mover = g.Add<BBOrientationMover>();
		// All three positions are its starting point, so the thrower stays put as the screen
		// turns.
		mover.portraitPosition = mover.landscapePosition = mover.nonTabletPortraitPosition = g.transform.localPosition;
		thrower.dice = new BBDieViewer[4];
		// Four dice 40 apart, at x -60, -20, 20 and 60.
		for (int i = 0; i < 4; i++) thrower.dice[i] = Die("die" + i, g, -60 + 40 * i, 0);
	}

	static BBDieViewer Die(string name, GameObject parent, float x, float y)
	{
		// The label is itself the die: it carries the viewer, serves as its value label and starts
		// hidden.
		UILabel l = Label(name, parent, x, y);
		BBDieViewer d = l.gameObject.Add<BBDieViewer>();
		d.valueLabel = l;
		l.gameObject.Hide();
		return d;
	}
}
