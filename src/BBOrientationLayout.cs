/*
 * Reflows a master layout once per screen-width change, halfway through the orientation animation.
 * orientationWillChange flags a pending change when the width differs from the width stored at the
 * last finish. moveToLerp acts once the lerp passes 0.5, and orientationDidChange stores the new
 * width and landscape flag.
 */
using UnityEngine;

public class BBOrientationLayout : BBOrientationAnimation {
	
	public BBMasterLayout layout;
	
	private bool needsToChange;
	private float lastScreenWidth;
	private bool wasLandscape;

	
	public override void orientationWillChange () {
		if(lastScreenWidth != BBOrientationController.screenWidth){
			needsToChange = true;	
		}
	}
	
	public override void moveToLerp (float lerpValue) {
		if(needsToChange && lerpValue > 0.5f){
			layout.updateFont();
			// pageIndex counts pages in portrait and two-page spreads in landscape.
			if(wasLandscape != BBOrientationController.instance.isLandscape){
				// For example, spread 3 in landscape becomes page 6 in portrait, and page 7 in
				// portrait becomes spread 3 through integer division.
				layout.pageFlipper.pageIndex = wasLandscape ? layout.pageFlipper.pageIndex*2 : layout.pageFlipper.pageIndex/2;
			}
			layout.setSectionNeedsReflow(delegate() {
				layout.pageFlipper.resetCameraToIndex();
			});		
			needsToChange = false;
		}
	}
			
	public override void orientationDidChange () {
		needsToChange = false;
		lastScreenWidth = BBOrientationController.screenWidth;
		wasLandscape = BBOrientationController.instance.isLandscape;
	}
}
