using UnityEngine;

public class BBInventoryItemDamageDice : BBInventoryItemQuantity
{
		public override void updateDisplay()
	{
		BBInventoryItem bestItem = BBGameController.instance.character.bestDamage();
		
		// When the config override is on, the weapon from config replaces the best damage item
		// even if the player does not hold it; with no weapon the label is emptied.
		if (BBConfigManager.instance.boolForKey("zombatDoOverrideWeapon"))
		{
			string gameID = BBConfigManager.instance.stringForKey("zombatWeaponGameID");
			bestItem = BBGameController.instance.character.inventoryItem(gameID);
		}
				
		if (bestItem == null) {
			setLabelContent(string.Empty);
			return;
		}
		
		if (bestItem.baseValue > 0)
		{
			// Example: diceValue 2 with baseValue -1 gives "2D6-1"; with base 0 only "2D6" is
			// shown.
			setLabelContent(string.Empty + bestItem.diceValue + "D6" + "+" + bestItem.baseValue);
			return;
		}
		if (bestItem.baseValue < 0)
		{
			setLabelContent(string.Empty + bestItem.diceValue + "D6" + bestItem.baseValue);
			return;
		}
		setLabelContent(string.Empty + bestItem.diceValue + "D6");
	}
}
