/*
 * Destroys this object at start unless the running platform appears in the platforms list; an
 * empty list always destroys it.
 */
using UnityEngine;

public class BBPlatformSpecifcActivator : MonoBehaviour {
		
	public RuntimePlatform[] platforms;
	
	// Use this for initialization
	void Start () {
		foreach (RuntimePlatform runtimePlatform in platforms) {
			if(Application.platform == runtimePlatform){
				return;
			}
		}
		Destroy(gameObject);
	}	
}
