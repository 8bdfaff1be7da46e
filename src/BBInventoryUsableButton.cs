using UnityEngine;

/// <summary>
/// The button BBInventoryUsable makes for a usable item: it shows the item and, when tapped, uses
/// one of it.
/// </summary>
public class BBInventoryUsableButton : MonoBehaviour
{
	public UILabel label;
	private BBInventoryItem item;

	void setInventoryItem(BBInventoryItem anItem)
	{
		item = anItem;
		label.text = item.inventoryDescription();
	}

	/// <summary>
	/// One fewer of the item, and its statValue added to its statID stat (from the book's record
	/// when the character holds none); then the labels and the lists (this button's too) are redone.
	/// </summary>
	void doTouchUp()
	{
		BBCharacter character = BBGameController.instance.character;
		character.dropItemWithID(item.gameID, 1);
		character.pickupItemWithID(item.statID, item.statValue);
		BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
		foreach(BBInventoryCategory category in FindObjectsOfType(typeof(BBInventoryCategory)))
		{
			category.updateDisplay();
		}
	}
}
