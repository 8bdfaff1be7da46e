// The inventory panel (in the menu): a list per item type for one and for two columns, usable-item buttons and the stat labels.
using UnityEngine;
using static Build;

public static partial class GameScene
{
	static GameObject inventoryTop;

	static void Inventory()
	{
		GameObject inv = Obj("inventory", menu, 0, 0, 0, typeof(UIPanel));
		inv.Add<BBOrientationInventoryClipRange>();
		// The stat labels and the categories hang from the top edge, so they stay on screen as it turns.
		inventoryTop = Obj("inventoryTop", inv, 0, H / 2);
		inventoryTop.Add<BBOrientationEdger>().edge = BBFrameEdge.NORTH_CENTER;
		GameObject button = Prefab("usableButton", UI);
		// Sized to the short side, so it fits a landscape table cell too.
		float tall = Mathf.Min(W, H), wide = Mathf.Max(W, H);
		Box(button, tall * 0.6f, 30);
		button.Add<BBInventoryUsableButton>().label = Label("usableButton", button, 0, 0);
		foreach (bool two in new[] { false, true })
		{
			// The categories as a table below the stat labels: one a row in portrait, two in landscape, so all are on a short screen.
			GameObject column = Obj(two ? "inventoryTwoColumns" : "inventoryOneColumn", inventoryTop, 0, -85);
			BBOrientationTable table = column.Add<BBOrientationTable>();
			table.portraitBounds = new Bounds(Vector3.zero, new Vector3(tall, 0, 0));
			table.landscapeBounds = new Bounds(Vector3.zero, new Vector3(wide, 0, 0));
			table.portraitCellSize = new Vector2(tall - 40, 70);
			table.landscapeCellSize = new Vector2((wide - 40) / 2, 70);
			foreach (string type in new[] { "stat", "damage", "item", "usable" })
			{
				GameObject g = Obj("inventory_" + type, column);
				BBInventoryCategory cat = type == "usable" ? g.Add<BBInventoryUsable>() : g.Add<BBInventoryCategory>();
				cat.categories = new[] { type };
				cat.showsWhenEmpty = true;
				cat.showInTwoColumn = two;
				cat.listLabel = Label("inventoryList_" + type, g, 0, 0);
				if (cat is BBInventoryUsable u)
				{
					u.buttonPrefab = button;
					u.startLocalPosition = new Vector3(0, -30, -1);
					u.height = 34;
				}
			}
		}
		Stat<BBInventoryItemQuantity>("staminaValue", "stamina", null, 0);
		Stat<BBInventoryStatWithMax>("skillValue", "skill", "skillMax", 1);
		Stat<BBInventoryStatWithMax>("staminaWithMax", "stamina", "staminaMax", 2);
		Stat<BBInventoryStatWithMax>("luckValue", "luck", "luckMax", 3);
		Stat<BBInventoryFFSkill>("fightSkill", "skill", "skillMax", 4);
		Stat<BBInventoryHoHFear>("fearValue", "Fear", null, 5);
		Stat<BBInventoryItemDamage>("damageValue", null, null, 6);
		Stat<BBInventoryItemDamageDice>("damageDice", null, null, 7);
	}

	static void Stat<T>(string name, string id, string max, int row) where T : BBInventoryItemQuantity
	{
		UILabel l = Label(name, inventoryTop, -W / 4 + W / 2 * (row % 2), -20 - 20 * (row / 2));
		T s = l.gameObject.Add<T>();
		if (id != null) s.itemID = id;
		if (s is BBInventoryStatWithMax m) m.maxGameID = max;
	}
}
