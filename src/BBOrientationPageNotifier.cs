using UnityEngine;

public class BBOrientationPageNotifier : BBOrientationAnimation {
									
	//send slot collider message indicating there is a relayout.
	public override void orientationDidChange () {
		// The delay lets the relayout settle before colliders are repositioned.
		Invoke("notify",0.5f);
	}
		
	public void notify(){
		BroadcastMessage("placeRemoteCollider",SendMessageOptions.DontRequireReceiver);
	}

}
