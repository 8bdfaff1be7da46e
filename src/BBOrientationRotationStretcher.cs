/*
 * Squashes or stretches this object's scale so that content made for one orientation fills the
 * other. orientationWillChange picks the target scale from the landscape flag and from whether the
 * content is native to portrait. moveToLerp interpolates to it from the scale held at that moment.
 */
using UnityEngine;

public class BBOrientationRotationStretcher : BBOrientationAnimation {
									
	public bool nativeInPortrait = true;
	public float nativeLandscapeAspect = 1.3333f;
	protected Vector3 endScale;
	protected Vector3 startScale;
	
	public override void orientationWillChange () {
		
		startScale = transform.localScale;
		if(BBOrientationController.instance.isLandscape){
			if(nativeInPortrait){
				// Portrait-native content in landscape takes the screen ratio across both axes;
				// for example, 1024x768 gives x 0.75 and y about 1.333.
				endScale = new Vector3(
					BBOrientationController.screenHeight / BBOrientationController.screenWidth,
					BBOrientationController.screenWidth / BBOrientationController.screenHeight,
					1f
				);
			}
			else{
			
				float screenAspect = BBOrientationController.screenWidth / BBOrientationController.screenHeight;
				endScale = Vector3.one;
				// Only x changes: a 16:9 screen, about 1.778, against 1.3333 gives x about 1.333.
				endScale.x = screenAspect / nativeLandscapeAspect;
			}
		}
		else{
			if(nativeInPortrait){
				endScale = Vector3.one;
				
			}
			else{
			endScale = new Vector3(
					BBOrientationController.screenWidth / BBOrientationController.screenHeight,
					BBOrientationController.screenHeight / BBOrientationController.screenWidth,
					1f
				);
			}
		}
	}
			
	public override void moveToLerp (float lerpValue) {
		transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);			
	}
}
