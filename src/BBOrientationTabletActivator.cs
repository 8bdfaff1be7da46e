/*
 * At start, makes this object's children active when the device's tablet flag matches
 * activateWhenTablet and inactive when it does not. Reading the instance here creates and
 * initialises the controller if Unity has not yet done so.
 */
using UnityEngine;

public class BBOrientationTabletActivator : MonoBehaviour {
	
	public bool activateWhenTablet;	
	
	void Start () {
		if(BBOrientationController.instance.isTablet && activateWhenTablet){
			gameObject.setChildrenActiveRecursively(true);
			return;	
		}
		if(BBOrientationController.instance.isTablet && !activateWhenTablet){
			gameObject.setChildrenActiveRecursively(false);
			return;
		}
		if(!BBOrientationController.instance.isTablet && activateWhenTablet){
			gameObject.setChildrenActiveRecursively(false);
			return;
		}
		if(!BBOrientationController.instance.isTablet && !activateWhenTablet){
			gameObject.setChildrenActiveRecursively(true);
			return;
		}
	}
}
