/*
 * Shows fear as current over limit, where the limit is Fearcountdown plus Fear; Fear 3 with
 * Fearcountdown 4 reads "3/7". itemID is not used.
 */
using UnityEngine;

public class BBInventoryHoHFear : BBInventoryItemQuantity
{
			public override void updateDisplay()
	{
		
		int currentFear = BBGameController.instance.character.inventoryItemQuantity("Fear");
		int fearCountdown = BBGameController.instance.character.inventoryItemQuantity("Fearcountdown") + currentFear;
		
		
		setLabelContent(string.Empty + currentFear + "/" + fearCountdown);
	}
}
