/*
 * Slides this object from wherever it sits back to its parent's origin during an orientation
 * animation, interpolating the local position by the lerp value.
 */
using UnityEngine;

public class BBOrientationDragContents : BBOrientationAnimation {
									
	protected Vector3 startPos;	
	protected Vector3 endPos;
	
	public override void orientationWillChange () {
		startPos =  transform.localPosition;
		endPos = Vector3.zero;
	}
	
	public override void moveToLerp (float lerpValue) {
		transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);			
	}
}
