/*
 * After each orientation change, sends MarkAsChanged to this object and all of its children.
 */
using UnityEngine;

public class BBOrientationWidgetUpdater : BBOrientationMover {
									
	public override void orientationDidChange () {
		gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
}
