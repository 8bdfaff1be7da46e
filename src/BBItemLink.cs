/*
 * Popup link that offers the player an item trade. isActiveFor decides whether the offer may
 * appear, and doPopup shows the description with accept and cancel buttons. Accepting runs
 * applyTrade, which adds the item plus two flag items that later calls to isActiveFor check. Both
 * button paths end in finishPopup.
 */
using System.Collections;
using UnityEngine;

public class BBItemLink : BBPopupLink
{
	public int quantity;
	public string tradeDescription;
	/// <summary>
	/// 0 means there is no cap on how many of the item the player may hold.
	/// </summary>
	public int maximumAllowed = 0;
	
	public BBItemLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		quantity = 1;
		if (record["qty"] != null)
			quantity = BBSystemHelper.intFromHashObject(record["qty"]);
		
		if (record["description"] != null)
			tradeDescription = record["description"] as string;
		
		if (record["maximumAllowed"] != null)
			maximumAllowed = BBSystemHelper.intFromHashObject(record["maximumAllowed"]);
	}
	
	public override BBLinkType activeLinkType()
	{
		return BBLinkType.ITEM;
	}
	
	public override bool isActiveFor(BBCharacter character)
	{
		Debug.Log("ITEM LINK IS ACTIVE FOR " + maximumAllowed);
		// With maximumAllowed 2 and two already held, the link is inactive.
		if (maximumAllowed > 0 && character.inventoryItemQuantity(gameID) >= maximumAllowed)
			return false;
		
		// The flag item added by applyTrade makes each item's trade a one-time offer.
		string flagID = "traded" + gameID;
		if (character.inventoryItemQuantity(flagID) > 0)
			return false;
		
		// CAP TRADED ITEMS
		int tradesPerSession = BBConfigManager.instance.intForKey("maximumTradesPerSection");
		// A configured cap of 0 or less turns the limit off; otherwise the tradeWasMade quantity
		// is compared against it.
		if (tradesPerSession > 0)
		{
			int numberOfTrades = character.inventoryItemQuantity("tradeWasMade");
			Debug.Log ("you have done " + numberOfTrades + " traded");
			if (numberOfTrades >= tradesPerSession) return false;
		}
		
		return true;
	}
	
	public void applyTrade(BBCharacter character)
	{
		// The check is repeated here, so a trade is not applied while the link is inactive.
		if (! isActiveFor(character))
			return;
		
		//positive trade item 
		character.pickupItemWithID(gameID, quantity);
		
			
		// create a hidden flag for this item
		// so it can not be repeated
		string flagID = "traded" + gameID; //to check when adding to inventory 
		BBInventoryItem flagItem = new BBInventoryItem(flagID, "trade", flagID);
		character.pickupItem(flagItem);
		
		//add a flag for the number of items the player has traded for
		BBInventoryItem tradeWasMade = new BBInventoryItem("tradeWasMade", "trade", "tradeWasMade");
		character.pickupItem(tradeWasMade);
	}

	
	/*
	 *   POPUP STUFF
	 */
	 
	public override void doPopup()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		// The <insert> placeholder in the configured template is replaced by this link's trade
		// description.
		string popupContents = BBConfigManager.instance.stringForKey("item description");
		popupContents = popupContents.Replace("<insert>", tradeDescription);

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupContents);
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 2;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("item accept") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "acceptTrade", this);
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("item cancel") );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "cancelTrade", this);
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	public override void performPopupButtonAction(int actionIndex)
	{
		// Button 0 accepts; any other index cancels.
		if (actionIndex == 0)
		{
			acceptTrade();
			return;
		}
		
		cancelTrade();
	}
	
	private void acceptTrade()
	{
		applyTrade(BBGameController.instance.character);
		BBGameController.instance.character.refreshStats();
		finishPopup();
	}
	
	private void cancelTrade()
	{
		finishPopup();
	}
}
