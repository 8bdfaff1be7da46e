/*
 * After each orientation change, scales this object uniformly so that its tallest descendant
 * matches the screen height.
 */
using UnityEngine;

public class BBOrientationPortraitSizer : BBOrientationAnimation {
	
	
	public override void orientationDidChange () {
		//lookup largest height
		float maxHeight = largestHeightOfChild(transform);
		float scaleFactor = BBOrientationController.screenHeight / maxHeight;
		if(Screen.height > maxHeight){
			transform.localScale = Vector3.one * scaleFactor;
		}
		else{
			transform.localScale = Vector3.one;

			
		}
	}
	
	/// <summary>
	/// Returns the largest localScale.y among the leaves of the tree, ignoring the scales of inner
	/// transforms; for example, leaves of 300 and 800 give 800.
	/// </summary>
	public float largestHeightOfChild(Transform parent){
		if(parent.childCount == 0){
			return parent.localScale.y;		
		}
		float currentMax = 0f;
		foreach (Transform child in parent) {

			float childMax = largestHeightOfChild(child);
			if(childMax > currentMax){
				currentMax = childMax;			
			}
		}
		return currentMax;
	}
}
