// The combat sheet: BBFFCombatController with its slider, both sides' labels, four dice and the slashes; parked right of the screen.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	/// <summary>
	/// Fills the combat sheet: its labels and dice hang from a child kept at the top edge, with the
	/// player's column on the left and the enemy's on the right.
	/// </summary>
	static void Combat()
	{
		// Parked three screen widths right, one further out than the menu at two.
		GameObject sheet = Obj("combatSheet", ui, 3 * W, 0, -20);
		BBCombatSheetSlider slider = sheet.Add<BBCombatSheetSlider>();
		slider.slideOffset = 40;
		BBFFCombatController c = sheet.Add<BBFFCombatController>();
		// The sheet's contents hang from the top edge, so they stay on screen as it turns.
		GameObject top = Obj("combatTop", sheet, 0, H / 2);
		top.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_CENTER;
		// The columns sit a quarter width either side of the middle; L puts a label dy below y, so
		// with y at -40 characterSkill lands at -60, and enemyName (dy -20) at -20, level with
		// playerTitle.
		float l = -W / 4, r = W / 4, y = -40;
		UILabel L(string name, float x, float dy) => Label(name, top, x, y - dy);
		Label("playerTitle", top, l, y + 20, "You");
		c.characterStaminaLabel = L("characterStamina", l, 0);
		c.characterSkillLabel = L("characterSkill", l, 20);
		c.characterLuckLabel = L("characterLuck", l, 40);
		c.enemyNameLabel = L("enemyName", r, -20);
		c.enemyStaminaLabel = L("enemyStamina", r, 0);
		c.enemySkillLabel = L("enemySkill", r, 20);
		c.playerSkillRollText = L("playerSkillRollText", l, 70);
		c.playerSkillRollNumbers = L("playerSkillRollNumbers", l, 90);
		c.enemySkillRollText = L("enemySkillRollText", r, 70);
		c.enemySkillRollNumbers = L("enemySkillRollNumbers", r, 90);
		c.playerAttackPowerLabel = L("playerAttackPowerLabel", l, 110);
		c.playerAttackPowerLabel.text = "attack";
		c.playerAttackPower = L("playerAttackPower", l, 130);
		c.enemyAttackPowerLabel = L("enemyAttackPowerLabel", r, 110);
		c.enemyAttackPowerLabel.text = "attack";
		c.enemyAttackPower = L("enemyAttackPower", r, 130);
		// The luck labels sit in the middle, between the columns; the next-enemy labels sit under
		// the enemy column.
		c.luckyTitle = L("luckyTitle", 0, 175);
		c.luckyTitle.text = "Luck";
		c.luckyOrUnlucky = L("luckyOrUnlucky", 0, 195);
		c.luckyNote = L("luckyNote", 0, 215);
		c.nextEnemyTitle = L("nextEnemyTitle", r, 175);
		c.nextEnemyTitle.text = "Next";
		c.nextEnemyName = L("nextEnemyName", r, 195);
		c.enemyNameLabel.gameObject.Add<BBLabelContent>();
		c.nextEnemyName.gameObject.Add<BBLabelContent>();
		// Each pair of dice straddles its column 15 either side, 150 below y at -190; Die leaves
		// them hidden.
		c.playerDice1 = Die("playerDie1", top, l - 15, y - 150);
		c.playerDice2 = Die("playerDie2", top, l + 15, y - 150);
		c.enemyDice1 = Die("enemyDie1", top, r - 15, y - 150);
		c.enemyDice2 = Die("enemyDie2", top, r + 15, y - 150);
		// The slashes sit 40 below y, at -80, each with a fader.
		c.playerSlash = Sprite("playerSlash", top, l, y - 40, "slash", atlas).gameObject;
		c.enemySlash = Sprite("enemySlash", top, r, y - 40, "slash", atlas).gameObject;
		c.playerSlash.Add<BBWidgetFader>();
		c.enemySlash.Add<BBWidgetFader>();
	}
}
