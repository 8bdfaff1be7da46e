/*
 * Parks this object at parkingPosition while the orientation changes and returns it to the local
 * position captured in setupAnimation once the change is done.
 */
using UnityEngine;

public class BBOrientationHider : BBOrientationAnimation {
																
	
	private Vector3 startPosition;
	public Vector3 parkingPosition = new Vector3(1000.0f,1000.0f,1000.0f);
	
	public override void setupAnimation () {
		startPosition = transform.localPosition;
	}
	
	public override void orientationWillChange () {
		transform.localPosition = parkingPosition;
	}
	
	public override void orientationDidChange () {
		transform.localPosition = startPosition;
	}
}
