/*
 * At each orientation change, snaps this object to a 90 degree offset about z, then animates it
 * back to zero rotation.
 */
using UnityEngine;

public class BBOrientationRotator : BBOrientationAnimation {
									
	private Vector3 startRot;
	private Vector3 endRot;
	
	private ScreenOrientation lastOrientation = ScreenOrientation.Portrait;
	
	public override void orientationWillChange () {
		
		ScreenOrientation currentOrientation = Screen.orientation;
		
		// The sign depends on the previous and current screen orientation. The four listed
		// transitions start from -90, and every other pair, including no change, starts from +90.
		// For example, Portrait to LandscapeRight starts at -90.
		float rotationAmount = 90f;
		
		if(lastOrientation == ScreenOrientation.LandscapeLeft && currentOrientation == ScreenOrientation.Portrait){
			rotationAmount = -90f;
		}
		if(lastOrientation == ScreenOrientation.Portrait && currentOrientation == ScreenOrientation.LandscapeRight){
			rotationAmount = -90f;
		}
		if(lastOrientation == ScreenOrientation.LandscapeRight && currentOrientation == ScreenOrientation.PortraitUpsideDown){
			rotationAmount = -90f;
		}
		if(lastOrientation == ScreenOrientation.PortraitUpsideDown && currentOrientation == ScreenOrientation.LandscapeLeft){
			rotationAmount = -90f;
		}
		
		
		startRot = new Vector3(0f,0f,rotationAmount);			
		endRot = Vector3.zero;
		transform.localEulerAngles = startRot;
		// Remembered for the next change; it starts as Portrait.
		lastOrientation = currentOrientation;

	}
			
	public override void moveToLerp (float lerpValue) {
		transform.localEulerAngles = Vector3.Lerp(startRot,endRot,lerpValue);			
	}
	
}
