/*
 * Moves this object to one edge or corner of the screen frame when the orientation changes.
 * orientationWillChange computes the target from the controller's static screen size, and
 * moveToLerp interpolates to it from the local position held at that moment.
 */
using UnityEngine;

public class BBOrientationEdger : BBOrientationAnimation {

	public BBFrameEdge edge;
	
	protected Vector3 startPos;	
	protected Vector3 endPos;
	
	
	public override void orientationWillChange () {
		startPos = transform.localPosition;
		endPos = Vector3.zero;
	
		// Keeps the current depth so only x and y move. For example, NORTH_EAST on a 768x1024
		// screen targets (384, 512).
		endPos.z = transform.localPosition.z;
		
		float halfWidth = BBOrientationController.screenWidth / 2f;
		float halfHeight = BBOrientationController.screenHeight / 2f;
		
		if(edge == BBFrameEdge.NORTH_CENTER || edge == BBFrameEdge.NORTH_EAST || edge == BBFrameEdge.NORTH_WEST){
			endPos.y += halfHeight;
		}
		
		if(edge == BBFrameEdge.SOUTH_CENTER || edge == BBFrameEdge.SOUTH_EAST || edge == BBFrameEdge.SOUTH_WEST){
			endPos.y -= halfHeight;
		}
		if(edge == BBFrameEdge.EAST || edge == BBFrameEdge.NORTH_EAST || edge == BBFrameEdge.SOUTH_EAST){
			endPos.x += halfWidth;
		}
		if(edge == BBFrameEdge.WEST || edge == BBFrameEdge.NORTH_WEST || edge == BBFrameEdge.SOUTH_WEST){
			endPos.x -= halfWidth;
		}
		
	}
	public override void moveToLerp (float lerpValue) {
		transform.localPosition = Vector3.Lerp(startPos,endPos,lerpValue);			
	}
}
