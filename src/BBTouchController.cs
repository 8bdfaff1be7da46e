using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each frame raycasts the touches (or, with none, the left mouse button) through the enabled
/// cameras, highest depth first. The object hit when a touch begins keeps that touch: it gets
/// doTouchDown, then doTouchUp when the touch ends over it or doTouchCancel when it ends
/// elsewhere, and its BBTouchables get every event.
/// </summary>
public class BBTouchController : MonoBehaviour
{
	private static BBTouchController sharedInstance = null;
	public static BBTouchController instance
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBTouchController)) as BBTouchController;

				if(sharedInstance == null)
				{
					Debug.Log("Could not locate a BBTouchController object. You have to have exactly " +
					          "one BBTouchController in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	public bool hasPopup = false;

	// The touch each finger began (object and index), keyed by finger id; the mouse is finger -1.
	private Dictionary<int, BBTouchEvent> touches = new Dictionary<int, BBTouchEvent>();
	private int nextTouchIndex = 0;

	void Update()
	{
		if(Input.touchCount > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				handleTouch(touch.fingerId, touch.position, touch.phase);
			}
			return;
		}
		bool down = Input.GetMouseButtonDown(0);
		if(down)
		{
			handleTouch(-1, Input.mousePosition, TouchPhase.Began);
		}
		if(Input.GetMouseButtonUp(0))
		{
			handleTouch(-1, Input.mousePosition, TouchPhase.Ended);
		}
		else if(!down && Input.GetMouseButton(0))
		{
			handleTouch(-1, Input.mousePosition, TouchPhase.Moved);
		}
	}

	void handleTouch(int finger, Vector2 position, TouchPhase phase)
	{
		BBTouchEvent touch;
		if(phase == TouchPhase.Began)
		{
			touch = new BBTouchEvent();
			touch.touchedObject = objectAtPoint(position);
			touch.touchIndex = nextTouchIndex++;
			touches[finger] = touch;
		}
		else if(!touches.TryGetValue(finger, out touch))
		{
			return;
		}
		bool ended = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		if(ended)
		{
			touches.Remove(finger);
		}
		GameObject touched = touch.touchedObject;
		if(touched == null || phase == TouchPhase.Stationary)
		{
			return;
		}
		if(phase == TouchPhase.Began)
		{
			touched.SendMessage("doTouchDown", SendMessageOptions.DontRequireReceiver);
		}
		foreach(BBTouchable touchable in touched.GetComponents<BBTouchable>())
		{
			touchable.singleTouch(new BBTouchEvent {
				touchedObject = touched, touchIndex = touch.touchIndex, screenPosition = position, phase = phase});
		}
		if(ended)
		{
			bool stillOver = phase == TouchPhase.Ended && objectAtPoint(position) == touched;
			touched.SendMessage(stillOver ? "doTouchUp" : "doTouchCancel", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static GameObject objectAtPoint(Vector2 point)
	{
		Camera[] cameras = Camera.allCameras;
		System.Array.Sort(cameras, (a, b) => b.depth.CompareTo(a.depth));
		RaycastHit hit;
		foreach(Camera camera in cameras)
		{
			if(Physics.Raycast(camera.ScreenPointToRay(point), out hit, Mathf.Infinity, camera.cullingMask))
			{
				return hit.transform.gameObject;
			}
		}
		return null;
	}
}
