/*
 * Works only on iPhone: elsewhere Start returns before recording the start position or registering
 * for notifications. It slides itself by movementDistance when the last page of a section with a
 * tweet is reached. It slides back on any hide, show or toggle notification. isOutOfView records
 * which side it is on, so each slide runs once per change.
 */
using UnityEngine;

public class BBTwitterButtonToggler : MonoBehaviour
{
	Vector3 startingPosition;
	public Vector3 movementDistance = Vector3.zero;
	bool isOutOfView = true;
	public float duration = 0.35f;
	
	void Start ()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer)	{
			return;
		}
		
		startingPosition = transform.localPosition;
		
		BBNotificationServer.instance.addObserver(this.gameObject, "BBLastPageInSectionReached");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBHidePageButtons");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBShowPageButtons");
		BBNotificationServer.instance.addObserver(this.gameObject, "BBTogglePageButtons");
	}
		
	public void BBTogglePageButtons()
	{
		// Toggle and show both hide it, so only the last-page notification brings it in.
		BBHidePageButtons();
	}
	
	public void BBShowPageButtons()
	{
		BBHidePageButtons();
	}
	
	public void BBLastPageInSectionReached()
	{
		// Sections without a tweet never bring it in.
		if(!BBGameController.instance.section.hasTweet)
			return;
		
		if(isOutOfView)
		{
			slideIn();
			isOutOfView = !isOutOfView;
		}
	}
	
	public void BBHidePageButtons()
	{
		if(isOutOfView)
			return;
		
		slideOut();
		isOutOfView = !isOutOfView;
	}
		
	public void slideOut()
	{
		transform.localPositionTo(duration, startingPosition);
	}
		
	public void slideIn()
	{
		if(Application.platform == RuntimePlatform.Android)
		{ return; }

		Vector3 targetPosition = startingPosition;
		targetPosition += movementDistance;
		
		transform.localPositionTo(duration, targetPosition);
	}
}
