/*
 * Stretches a UIPanel's clip height to suit the new screen during an orientation animation,
 * leaving the clip centre and width unchanged.
 */
using UnityEngine;

public class BBOrientationInventoryClipRange : BBOrientationAnimation {
																
	public UIPanel targetPanel;
	private Vector4 startRange;
	private Vector4 endRange;
	
	public bool normalizedToScreen;
	
	public float heightAdjustFactor = 1.1f;
	
	public override void setupAnimation () {
		if(targetPanel == null){
			targetPanel = GetComponent<UIPanel>();
		}
	}
	
	public override void orientationWillChange () {
		startRange = targetPanel.clipRange;
		endRange = startRange;
		
		// Height is the screen height times the adjust factor, divided by aspectScale; for
		// example, 1024 × 1.1 / 2 gives 563.2.
		endRange.w = BBOrientationController.screenHeight * heightAdjustFactor / BBOrientationController.instance.aspectScale;
	}
			
	public override void moveToLerp (float lerpValue) {
		targetPanel.clipRange = Vector4.Lerp(startRange,endRange,lerpValue);			
	}
	
}
