using UnityEngine;
using System.Collections;

/// <summary>
/// The player: an inventory of items (stats, weapons, flags and roll results alike) keyed by
/// gameID, and the section being read.
/// </summary>
public class BBCharacter {

	public Hashtable inventory = new Hashtable();
	public int currentSectionID;

	/// <summary>
	/// 0 when the item is not held.
	/// </summary>
	public int inventoryItemQuantity(string gameID) {
		BBInventoryItem item = inventoryItem(gameID);
		if (item == null) {
			return 0;
		}
		return item.quantity;
	}

	public BBInventoryItem inventoryItem(string gameID) {
		if (gameID == null) {
			return null;
		}
		return inventory[gameID] as BBInventoryItem;
	}

	/// <summary>
	/// Adds the quantity to a held item, else keeps the item as the newest pickup; either way the
	/// held item is refreshed from the book and the pickup counted for achievements.
	/// </summary>
	public void pickupItem(BBInventoryItem item) {
		BBInventoryItem heldItem = inventoryItem(item.gameID);
		if (heldItem != null) {
			heldItem.quantity += item.quantity;
			heldItem.preBonusQuantity += item.quantity;
		} else {
			heldItem = item;
			heldItem.pickupOrder = nextPickupOrder();
			inventory[item.gameID] = heldItem;
		}

		BBBook book = BBGameController.instance.book;
		if (book != null) {
			heldItem.updateWithBook(book);
		}

		if (Object.FindObjectOfType(typeof(BBAchievementController)) != null) {
			BBAchievementController.instance.didPickup(item, this);
		}
	}

	int nextPickupOrder() {
		int order = 0;
		foreach (BBInventoryItem item in inventory.Values) {
			if (item.pickupOrder > order) {
				order = item.pickupOrder;
			}
		}
		return order + 1;
	}

	public void pickupItemWithID(string gameID, int quantity) {
		pickupItemWithID(gameID, quantity, 0);
	}

	/// <summary>
	/// The item is read from the book's record (type, name, dice, stats, slots unless given); without
	/// one it is a hidden item.
	/// </summary>
	public void pickupItemWithID(string gameID, int quantity, int slots) {
		BBBook book = BBGameController.instance.book;
		Hashtable record = (book == null) ? null : book.gameObjectWithID(gameID);
		if (record == null) {
			pickupItem(new BBInventoryItem(gameID, null, null, quantity, slots));
			return;
		}
		BBInventoryItem item = new BBInventoryItem(record);
		item.resetQuantity(quantity);
		if (slots != 0) {
			item.slots = slots;
		}
		pickupItem(item);
	}

	/// <summary>
	/// The item is removed once its quantity reaches 0.
	/// </summary>
	public void dropItemWithID(string gameID, int quantity) {
		BBInventoryItem item = inventoryItem(gameID);
		if (item == null) {
			return;
		}
		item.quantity -= quantity;
		item.preBonusQuantity -= quantity;
		if (item.quantity <= 0) {
			inventory.Remove(gameID);
		}
	}

	/// <summary>
	/// The held "damage" item with the most dice, then the highest base; null when none is held.
	/// </summary>
	public BBInventoryItem bestDamage() {
		BBInventoryItem best = null;
		foreach (BBInventoryItem item in inventory.Values) {
			if (item.type != "damage" || item.quantity <= 0) {
				continue;
			}
			if (best == null || item.diceValue > best.diceValue ||
				(item.diceValue == best.diceValue && item.baseValue > best.baseValue)) {
				best = item;
			}
		}
		return best;
	}

	/// <summary>
	/// Undoes every bonus, then adds each held item's bonusValue to its bonusID stat.
	/// </summary>
	public void refreshStats() {
		foreach (BBInventoryItem item in inventory.Values) {
			item.setNoBonus();
		}
		foreach (BBInventoryItem item in inventory.Values) {
			if (item.bonusID == null || item.quantity <= 0) {
				continue;
			}
			BBInventoryItem stat = inventoryItem(item.bonusID);
			if (stat != null) {
				stat.quantity += item.bonusValue;
			}
		}
		if (BBNotificationServer.instance != null) {
			BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
		}
	}
}
