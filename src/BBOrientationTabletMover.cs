/*
 * A mover that acts only on tablets; on other devices the object keeps its position through every
 * orientation change.
 */
using UnityEngine;

public class BBOrientationTabletMover : BBOrientationMover {

	public override void orientationWillChange () {
		if(!BBOrientationController.instance.isTablet){
			return;
		}
		base.orientationWillChange();
	}
	
	public override void moveToLerp (float lerpValue) {
		if(!BBOrientationController.instance.isTablet){
			return;
		}
		transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);		
	}
}
