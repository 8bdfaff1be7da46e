/*
 * Shows or hides three optional page buttons according to what the character carries. Start
 * registers the object for the "BBTogglePageButtons" notification. Each time that notification
 * arrives, the method reads an item ID from the config under a fixed key and activates a button
 * only when the character holds at least one of that item.
 */
using UnityEngine;

public class BBButtonPlacement : MonoBehaviour
{
	public GameObject freeChoiceButton;
	public GameObject healMeButton;
	public GameObject backButton;

	// Use this for initialization
	void Start()
	{
		BBNotificationServer.instance.addObserver( gameObject, "BBTogglePageButtons" );
	}

	public void BBTogglePageButtons()
	{
		// A button left unassigned is skipped, and its config lookup and inventory query are not
		// run.
		if( freeChoiceButton != null && BBGameController.instance.character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "freeChoiceButtonGameID" ) ) > 0 )
		{
			freeChoiceButton.SetActive( true );
		}
		else if( freeChoiceButton != null )
		{
			freeChoiceButton.SetActive( false );
		}
		if( healMeButton != null && BBGameController.instance.character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "healButtonGameID" ) ) > 0 )
		{
			healMeButton.SetActive( true );
		}
		else if( healMeButton != null )
		{
			healMeButton.SetActive( false );
		}
		if( backButton != null && BBGameController.instance.character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "backButtonGameID" ) ) > 0 )
		{
			backButton.SetActive( true );
		}
		else if( backButton != null )
		{
			backButton.SetActive( false );
		}
	}
}
