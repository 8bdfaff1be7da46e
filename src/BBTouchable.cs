using UnityEngine;

/// <summary>
/// Base of objects that follow a touch: BBTouchController calls singleTouch for each touch that
/// began on this object, when it begins, moves and ends.
/// </summary>
public class BBTouchable : MonoBehaviour
{
	public GameObject movementObject;

	public virtual void singleTouch(BBTouchEvent touch)
	{
	}
}
