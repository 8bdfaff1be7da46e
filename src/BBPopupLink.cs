/*
 * Base for story links that open a popup. It reads gameID from the record, leaves doPopup and the
 * button handler to subclasses, and reports completion by sending popupRollDidComplete to
 * popupDelegate.
 */
using System.Collections;
using UnityEngine;

public class BBPopupLink : BBStoryLink {
	
	public GameObject popupDelegate;
	
	public string gameID;
	
	
	public BBPopupLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		if (record["gameID"] != null)
			gameID = record["gameID"] as string;
	}
	
	public virtual void doPopup()
	{
	// subclasses implement this method
	}
	
	public virtual void performPopupButtonAction(int actionIndex)
	{
	}
	
	public void finishPopup()
	{
		// popupDelegate must be assigned before this is called.
		popupDelegate.SendMessage("popupRollDidComplete",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Builds an item from the book record for gameID, with the given quantity and no slots;
	/// returns null when the book has no such record.
	/// </summary>
	protected BBInventoryItem itemWithID(string gameID, int quantity)
	{
		Hashtable itemRecord = BBGameController.instance.book.gameObjectWithID(gameID);
		if (itemRecord == null)
		{
			Debug.Log("CANNOT FIND GAME ID: " + gameID + ", creating AdHoc Item");
			return null;
		}
		
		string type = itemRecord["type"] as string;
		string name = itemRecord["name"] as string;
		BBInventoryItem item = new BBInventoryItem(gameID, type, name, quantity, 0);
		return item;
	}
}
