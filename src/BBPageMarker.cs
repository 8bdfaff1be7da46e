/*
 * Shows a page marker as active or inactive by setting its sprite colour. Inactive markers shrink
 * to three quarters of the scale captured in Awake.
 */
using UnityEngine;

public class BBPageMarker : MonoBehaviour {
									
	public UISprite sprite;
	
	public Color activeColor = Color.white;
	public Color inactiveColor = Color.grey;
	public float inactiveScaleFactor = 0.7f;
	private Vector3 originalScale;
	
	void Awake () {
		sprite = GetComponent<UISprite>();
		// Captured once, so repeated calls never compound the shrink.
		originalScale = transform.localScale;
	}
	
	public void setIsMarker(bool isMarker){
		if(isMarker){
			sprite.color = activeColor;
			transform.localScale = originalScale;
			return;
		}
		sprite.color = inactiveColor;
		transform.localScale = originalScale * 0.75f;
		return;
	}
}
