/*
 * On touch-up, posts BBHidePageButtons. If this object carries a BBInlineImage, it asks the object
 * named "bigImage" to show that image's full-resolution name, with a backdrop colour set by skin
 * mode. Otherwise it checks the parent for a BBGalleryItem.
 */
using UnityEngine;

public class BBImageBigifier : MonoBehaviour
{
	public GameObject imageToBigify;
	
	void doTouchUp()
	{
		BBNotificationServer.instance.postNotification("BBHidePageButtons");
		BBInlineImage inlineImage = this.GetComponent<BBInlineImage>();
		if(inlineImage != null)
		{
			handleInline(inlineImage);
			return;
		}
		
		BBGalleryItem galleryItem = transform.parent.GetComponent(typeof(BBGalleryItem)) as BBGalleryItem;
		if(galleryItem != null)
		{
			handleGalleryItem(galleryItem);
			return;
		}
	}
	
	void handleInline(BBInlineImage inlineImage)
	{
		GameObject bigImage = GameObject.Find("bigImage");

		// Skin mode 0, the default, gives a black backdrop; any other value gives white.
		if(PlayerPrefs.GetInt("BBSkinMode", 0) == 0)
		{
			bigImage.SendMessage("setFlagColor", Color.black, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			bigImage.SendMessage("setFlagColor", Color.white, SendMessageOptions.DontRequireReceiver);
		}
		
		bigImage.SendMessage("showImage", inlineImage.fullRezImageName, SendMessageOptions.DontRequireReceiver);
	}
	
	void handleGalleryItem(BBGalleryItem galleryItem)
	{
	}
}
