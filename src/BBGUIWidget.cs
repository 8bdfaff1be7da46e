using UnityEngine;

/// <summary>
/// Base of the immediate-mode GUI controls. placement is in fractions of the screen, so the
/// control follows a rotation.
/// </summary>
public class BBGUIWidget : MonoBehaviour
{
	public Rect placement = new Rect(0f, 0f, 0.25f, 0.1f);

	public Rect placementRect()
	{
		return new Rect(placement.x * Screen.width, placement.y * Screen.height,
		                placement.width * Screen.width, placement.height * Screen.height);
	}
}
