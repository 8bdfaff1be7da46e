/*
 * Posts a notification on touch-down when notifyOnDown is set, otherwise on touch-up.
 */
using System;
using UnityEngine;

public class BBNotificationAction : MonoBehaviour
{
	public bool notifyOnDown = false;
	public String notification = "BBToggleMute";
	
	void doTouchUp()
	{
		if(notifyOnDown)
			return;
		
		// On release, the notification is posted 0.1 seconds later.
		Invoke("doNotify", 0.1f);
	}
	
	void doTouchDown()
	{
		if(!notifyOnDown)
			return;
		
		doNotify();
	}
	
	void doNotify()
	{
		BBNotificationServer.instance.postNotification(notification);
	}
}
