/*
 * Turns a finished single touch, or a left mouse release, into a raycast from raycastCamera
 * against the cullingMask layers. It sends doTouchUp only when the hit object is this one, and
 * each instance casts its own ray every frame.
 */
using UnityEngine;

public class BBStandaloneButton : MonoBehaviour
{
	RaycastHit hit = new RaycastHit();
	public Camera raycastCamera;
	public LayerMask cullingMask;
	
	public void Update()
	{
		// Only exactly one touch counts; touches ending during multi-touch are ignored.
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.GetTouch(0).position), out hit, Mathf.Infinity, cullingMask.value))
				{
					didHit(hit.transform.gameObject);
				}
			}
		}
		
		// The mouse counts only without touches, as a touch is also reported as a mouse click.
		if (Input.touchCount == 0 && Input.GetMouseButtonUp(0))
		{
			if(Physics.Raycast(raycastCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cullingMask.value))
			{
				didHit(hit.transform.gameObject);
			}
		}		
	}
	
	public void didHit(GameObject hitObject)
	{
		// Hits on any other object are dropped, since every button casts the same ray and only the
		// one hit reacts.
		if(hitObject != gameObject)
			return;
		
		gameObject.SendMessage("doTouchUp", SendMessageOptions.DontRequireReceiver);
	}
}
