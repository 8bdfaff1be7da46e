/*
 * Moves the object by movementVector while pressed and back on release or cancel, each over
 * movementTime. Both targets are fixed in Start, so later moves of the object are not picked up.
 */
using UnityEngine;

public class BBMoveOnPress : MonoBehaviour
{
	public Vector3 movementVector;
	Vector3 startPosition;
	Vector3 endPosition;
	public float movementTime = 0.35f;

	void Start()
	{
		startPosition = transform.localPosition;
		endPosition = startPosition + movementVector;
	}
	
	void doTouchDown()
	{
		transform.localPositionTo(movementTime, endPosition);
	}
	
	void doTouchUp()
	{
		transform.localPositionTo(movementTime, startPosition);
	}
	
	void doTouchCancel()
	{
		doTouchUp();
	}
}
