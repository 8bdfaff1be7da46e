using UnityEngine;

public class BBOrientationMainMenuBackdrop : BBOrientationSizer {
								
	public bool pegToTopOfScreen;
	private Vector3 endPosition;
	private Vector3 startPosition;
	
	public override void orientationWillChange () {
		base.orientationWillChange();
		// With pegToTopOfScreen, places the backdrop's centre so that the sized height sits against
		// the top. For example, 1024 - 800 = 224, giving y = 112.
		float offset = BBOrientationController.screenHeight - endScale.y;
		startPosition = gameObject.transform.localPosition;
		endPosition = gameObject.transform.localPosition;
		if(pegToTopOfScreen){
			endPosition.y = offset / 2f;
		}
	}
	
	public override void moveToLerp (float lerpValue) {
		base.moveToLerp(lerpValue);
		transform.localPosition = Vector3.Lerp(startPosition,endPosition,lerpValue);			
	}
}
