/*
 * Moves this object to one of three preset local positions when the orientation changes:
 * landscape, tablet portrait or non-tablet portrait. The target is chosen from the controller's
 * flags in orientationWillChange, and moveToLerp interpolates to it from the position held then.
 */
using UnityEngine;

public class BBOrientationMover : BBOrientationAnimation {
									
	public Vector3 portraitPosition;
	public Vector3 landscapePosition;
	public Vector3 nonTabletPortraitPosition = Vector3.zero;
	
	protected Vector3 startPos;	
	protected Vector3 endPos;
	
	public override void orientationWillChange () {
		startPos = transform.localPosition;
		if(BBOrientationController.instance.isLandscape){
			endPos = landscapePosition;	
			return;
		}
		if(BBOrientationController.instance.isTablet){
			endPos = portraitPosition;	
			return;	
		}
		endPos = nonTabletPortraitPosition;
	}
	
	public override void moveToLerp (float lerpValue) {
		transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);			
	}
}
