/*
 * Slides a sheet between its starting local position and a shown position, with a z tilt, using
 * calls that take a duration and a target. Show and hide arrive as messages. Hiding shrinks the
 * sheet to near-zero scale once the slide-out time has passed, and showing restores full scale.
 * Start records the parking position, so it must run before the first hide.
 */
using UnityEngine;

public class BBCombatSheetSlider : MonoBehaviour
{
	public float showPositionX;
	Vector3 parkingPosition;
	Vector3 showPosition = Vector3.zero;
	public GameObject controllerDelegate;	
	
	public float slideInTime = 0.35f;
	public float slideOutTime = 0.20f;
	public float skewAngle = 3.0f;
	public float slideOffset = 65.0f;
	
    void Start()
    {
        if(controllerDelegate == null)
			controllerDelegate = gameObject;
		
        parkingPosition = transform.localPosition;
    }
	
	void showCombatSheet()
	{
		// Restores full scale, undoing smash from the last hide, and stops a smash still pending.
		CancelInvoke("smash");
		transform.localScale = Vector3.one;
		Vector3 tiltAngle = transform.localEulerAngles;
		tiltAngle.z = skewAngle;
		
		// Lets the delegate, which is this object when none is set, refresh its content before the
		// sheet slides in.
		controllerDelegate.SendMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
		
		showPosition = Vector3.zero;
		showPosition.x = showPositionX;
		// The target is (showPositionX, -slideOffset, 0) in the parent's space.
		showPosition.y -= slideOffset;
		
		BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		transform.localPositionTo(slideInTime, showPosition);
        transform.localEularAnglesTo(slideInTime, tiltAngle);
	}
	
	void hideCombatSheet()
	{
		Vector3 tiltAngle = transform.localEulerAngles;
		tiltAngle.z = 0;
		
		transform.localPositionTo(slideOutTime, parkingPosition);
        transform.localEularAnglesTo(slideOutTime, tiltAngle);
		
		// Delayed by the slide-out time so the shrink happens after the sheet has moved back.
		Invoke("smash",slideOutTime);
	}
	
	void smash()
	{
		transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
	}
	
}
