/*
 * Hands out inline images from a pool and caches them by image key for the current layout pass.
 * imageForRecord strips the extension from the record's value and returns any image already made
 * for that key. Otherwise it takes the next pooled object, sets its name and listed size, and
 * loads its texture. clearCache deactivates every pooled image and rewinds the pool, so the next
 * pass reuses the same objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBLayoutImageManager : MonoBehaviour {
	Hashtable imageMap = new Hashtable();
	public GameObject maskedImagePrefab;
	public GameObject nonMaskedImagePrefab;
	List<BBInlineImage> allImages = new List<BBInlineImage>();
	
	public Hashtable imageMeta;
	bool doMaskImages;
	
	public float defaultImageWidth = 768f;
	public float defaultImageHeight = 1024f;

	public float maxImageWidth;
	public float maxImageHeight;
	
	public string extension = "~ipad";
	public bool forceExtension;
	int imageIndex;

	// Use this for initialization
	void Start () {
		maxImageWidth = BBConfigManager.instance.floatForKey("unityInlineImageMaxWidth");
		maxImageHeight = BBConfigManager.instance.floatForKey("unityInlineImageMaxHeight");
		doMaskImages = BBConfigManager.instance.boolForKey("maskImages");
	}
	
	public void placeSpacerImage(Vector3 position) {
		
	}
	
	public BBInlineImage imageForRecord(Hashtable record) {
		string imageKey = record["value"] as string;
		// Every occurrence is removed, wherever it appears in the string, so "a.png" and "a" share
		// one cache entry.
		imageKey = imageKey.Replace(".png","")
				           .Replace(".jpg","")
						   .Replace(".jpeg","");
		
		// A key seen twice in one pass returns the same object, not a second copy.
		BBInlineImage newImage = imageMap[imageKey] as BBInlineImage;
		if (newImage != null) {
			return newImage;
		}
		
		newImage = nextImage();
		newImage.imageName = imageKey;
		newImage.listedImageSize = BBGameController.instance.book.imageSizeForKey(imageKey);
		newImage.loadTexture();
		imageMap[imageKey] = newImage;
		// Both branches set the collider, so a reused object doesn't keep the state from its last
		// use.
		if (BBGameController.instance.nonGameBook) {
			newImage.gameObject.collider.enabled = false;
		} else {
			newImage.gameObject.collider.enabled = true;
		}
		return newImage;
	}
	
	
	
	public BBInlineImage nextImage() {
		// The pool grows only when imageIndex reaches its end; otherwise the object at imageIndex
		// is reused. Masking is picked for each new object from the config read in Start.
		if (allImages.Count <= imageIndex) {
			GameObject newImageObj;
			if (doMaskImages) {
				newImageObj = (GameObject)Instantiate(maskedImagePrefab);
			} else {
				newImageObj = (GameObject)Instantiate(nonMaskedImagePrefab);
			}
			BBInlineImage anImage = (BBInlineImage)newImageObj.GetComponent(typeof(BBInlineImage));
			allImages.Add(anImage);
		}
		BBInlineImage outImage = allImages[imageIndex];
		outImage.gameObject.SetActive(true);
		imageIndex++;
		return outImage;
	}
	
	public void clearCache() {
		foreach (BBInlineImage anImage in allImages) {
			anImage.gameObject.SetActive(false);
		}
		// The map is cleared along with the index so that it never points at objects handed out
		// again for other keys.
		imageMap.Clear();
		imageIndex = 0;
	}
}
