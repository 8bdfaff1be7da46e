using UnityEngine;

/// <summary>
/// One step of a touch. touchIndex is new for every touch and never reused.
/// </summary>
public class BBTouchEvent
{
	public GameObject touchedObject;
	public int touchIndex;
	public Vector2 screenPosition;
	public TouchPhase phase;
}
