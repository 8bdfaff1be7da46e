/*
 * Sets a UIImageButton's sprites and shrinks its target sprite by imageScale, keeping the button's
 * collider the same size as the sprite.
 */
using UnityEngine;

public class BBLayoutImage : MonoBehaviour {
	public float imageScale = 0.5f;
	
	public void adjustSprite(string normalSpriteKey, string downSpriteKey) {
		UIImageButton anImageButton = GetComponent<UIImageButton>();

		anImageButton.hoverSprite = normalSpriteKey;
		anImageButton.normalSprite = normalSpriteKey;
		anImageButton.pressedSprite = downSpriteKey;
		anImageButton.target.spriteName = anImageButton.normalSprite;
		anImageButton.target.MakePixelPerfect();

		UISprite aSprite = anImageButton.target;
		// Scales the pixel-perfect size, so 0.5 on a 40x20 sprite gives 20x10, and the collider
		// takes that size.
		aSprite.gameObject.transform.localScale = aSprite.gameObject.transform.localScale * imageScale;
		
		anImageButton.GetComponent<BoxCollider>().size = aSprite.gameObject.transform.localScale;
	}
	
	/// <summary>
	/// After adjustSprite, the sprite's x scale is its scaled pixel width.
	/// </summary>
	public float pixelWidth() {
		UIImageButton anImageButton = GetComponent<UIImageButton>();
		UISprite aSprite = anImageButton.target;
		return aSprite.gameObject.transform.localScale.x;
	}
}
