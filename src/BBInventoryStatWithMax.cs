/*
 * Shows the itemID quantity over the maxGameID quantity, so stamina 14 with a maximum of 20 reads
 * "14/20".
 */
using UnityEngine;

public class BBInventoryStatWithMax : BBInventoryItemQuantity
{
	public string maxGameID;
	
	public override void updateDisplay()
	{
		int quantity = BBGameController.instance.character.inventoryItemQuantity(itemID);
		int maxQuantity = BBGameController.instance.character.inventoryItemQuantity(maxGameID);
		setLabelContent(string.Empty + quantity + "/" + maxQuantity);
	}
}
