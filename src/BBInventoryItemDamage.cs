/*
 * Shows the description of the character's best damage item, or the configured "inventory no
 * damage" text when there is none.
 */
using UnityEngine;

public class BBInventoryItemDamage : BBInventoryItemQuantity
{
	
	
		public override void updateDisplay()
	{
		BBInventoryItem bestItem = BBGameController.instance.character.bestDamage();
		
		if (bestItem == null)
		{
			string noDamageContent = BBConfigManager.instance.stringForKey("inventory no damage");
			setLabelContent(noDamageContent);
		return;
		}
		
		setLabelContent(bestItem.inventoryDescription());
	}
}
