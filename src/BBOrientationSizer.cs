/*
 * Resizes this object to fill or fit the screen on each orientation change. orientationWillChange
 * captures the current scale, lets any MakePixelPerfect handler reset the scale, then adjusts that
 * scale by the orientation's match flags. moveToLerp interpolates between the two scales.
 * setupAnimation runs one change at full lerp at once, so the object starts out sized.
 */
using UnityEngine;

public class BBOrientationSizer : BBOrientationAnimation {
									
	public bool portraitMatchHeight = true;
	public bool portraitMatchWidth = true;
	public bool landscapeMatchHeight = true;
	public bool landscapeMatchWidth = true;
	public bool preserveAspect = true;
	
	public bool fit;
	
	protected Vector3 endScale;
	protected Vector3 startScale;
	
	
	public bool forceSize;
	
	private Vector3 forcedScale;
	
	public override void setupAnimation () {
		if(forceSize){
			// Captured once, so the forced size is the scale the object had before any sizing.
			forcedScale = transform.localScale;
		}
		orientationWillChange();
		moveToLerp(1.0f);
	}
	
	public override void orientationWillChange () {
		
		startScale = transform.localScale;
		// startScale is read first because a handler may change the scale in place; the scale
		// after this call is the base for sizing.
		gameObject.SendMessage("MakePixelPerfect",SendMessageOptions.DontRequireReceiver);
		endScale = transform.localScale;
		if(forceSize){
			endScale = forcedScale;
		}
		//widgets have pixel perfect
		bool matchHeight = portraitMatchHeight;
		bool matchWidth = portraitMatchWidth;
		if(BBOrientationController.instance.isLandscape){
			matchWidth = landscapeMatchWidth;
			matchHeight = landscapeMatchHeight;
		}
		
		if(matchHeight && matchWidth){
			endScale.x = BBOrientationController.screenWidth;
			endScale.y = BBOrientationController.screenHeight;
			return;
		}
		//big idea - FIT everything is aspect preserving this works for portrait quads
		if(fit){
			fitHeight();
			if(endScale.x > BBOrientationController.screenWidth){
				fitWidth();			
			}
			return;
		}
		
		
		if(matchHeight){
			fitHeight();
		}
		if(matchWidth){
			fitWidth();
		}
	
	}
	
	
	/// <summary>
	/// Sets x to the screen width; with preserveAspect, y keeps the earlier y/x ratio.
	/// </summary>
	public void fitWidth(){
		float heightMultiplier = endScale.y / endScale.x;
		endScale.x = BBOrientationController.screenWidth;
		if(preserveAspect){
			endScale.y = BBOrientationController.screenWidth * heightMultiplier;
		}
	}
	
	public void fitHeight(){
		float widthMultiplier = endScale.x /  endScale.y;
		endScale.y = BBOrientationController.screenHeight;
		if(preserveAspect){
			endScale.x = BBOrientationController.screenHeight * widthMultiplier;
		}
	}
	
	public override void moveToLerp (float lerpValue) {
		transform.localScale = Vector3.Lerp(startScale,endScale,lerpValue);			
	}
}
