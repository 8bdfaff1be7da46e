/*
 * Shows a fight value as current over maximum. Current is the itemID quantity plus the base value
 * of the best damage item, so 8 plus a base of 2, against a maximum of 12, reads "10/12".
 */
using UnityEngine;

public class BBInventoryFFSkill : BBInventoryStatWithMax
{
				public override void updateDisplay()
	{
		BBInventoryItem bestItem = BBGameController.instance.character.bestDamage();
		int currentFight = BBGameController.instance.character.inventoryItemQuantity(itemID);
		
		if (bestItem != null)
		  currentFight += bestItem.baseValue;
		int maximumFight = BBGameController.instance.character.inventoryItemQuantity(maxGameID);
		setLabelContent(string.Empty + currentFight + "/" + maximumFight);
	}
}
