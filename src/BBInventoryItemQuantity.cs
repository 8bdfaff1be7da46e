/*
 * Keeps a UILabel on the same GameObject showing the quantity of itemID, which is "stamina" by
 * default. After late load it refreshes after 0.2 seconds, and again 0.1 seconds after each
 * BBItemWasUsedNotification. Subclasses override updateDisplay to format other values into the
 * same label.
 */
using UnityEngine;

public class BBInventoryItemQuantity : MonoBehaviour
{
		public string itemID = "stamina";
		
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
		
		public void lateLoad()
	{
		
		Invoke("updateDisplay", 0.2f);
		
		BBNotificationServer.instance.addObserver(gameObject, "BBItemWasUsedNotification");
		
	}
		
	public void BBItemWasUsedNotification()
	{

		Invoke("updateDisplay", 0.1f);

	}
	
	public virtual void updateDisplay()
	{
		int quantity = BBGameController.instance.character.inventoryItemQuantity(itemID);
		setLabelContent(string.Empty + quantity); 
	}
	
	public void setLabelContent(string content)
	{
		UILabel myLabel = gameObject.GetComponent<UILabel>();
		myLabel.text = content;
		myLabel.MarkAsChanged();
		
	}
	
}
