/*
 * Forwards a touch-up as a message named delegateAction to delegateObject. Messages can replace
 * both unless disallowDelegateChange locks them, and nothing is sent while either is null.
 */
using UnityEngine;

public class BBDelegateAction : MonoBehaviour
{
	public GameObject delegateObject;
	public string delegateAction;
	public bool disallowDelegateChange = false;
	
	void setButtonDelegateObject(GameObject newDelegate)
	{
		if(disallowDelegateChange)
		{
			return;
		}
		
		delegateObject = newDelegate;
	}
	
	void setButtonDelegateAction(string newAction)
	{
		if(disallowDelegateChange)
		{
			return;
		}
		
		delegateAction = newAction;
	}
	
	void doTouchUp()
	{
		if(delegateObject == null || delegateAction == null)
			return;
		
 		delegateObject.SendMessage(delegateAction, SendMessageOptions.DontRequireReceiver);
	}
}
