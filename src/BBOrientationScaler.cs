/*
 * Animates this object's local scale toward a preset landscape or portrait scale. The target is
 * chosen from the controller's landscape flag when the orientation starts to change, and the
 * animation starts from the scale held at that moment.
 */
using UnityEngine;

public class BBOrientationScaler : BBOrientationAnimation {
								
	public Vector3 portraitScale = Vector3.one;
	public Vector3 landscapeScale = Vector3.one;
	protected Vector3 endScale;
	protected Vector3 startScale;
	
	public override void orientationWillChange () {
		
		startScale = transform.localScale;
		if(BBOrientationController.instance.isLandscape){
			endScale = landscapeScale;	
			return;
		}
		endScale = portraitScale;
	}
			
	public override void moveToLerp (float lerpValue) {
		transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);			
	}
}
