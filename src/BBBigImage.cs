/*
 * Shows a full-screen image on a canvas object over a backdrop object, and hides both again. The
 * texture comes from one of three places: another object's renderer, a texture passed in, or a
 * name that findImage resolves through several Resources paths. The canvas is then scaled to fill
 * the screen width in portrait (height greater than width), or the screen height otherwise. Start
 * hides both objects, so nothing shows until a show call, and doCloseImage hides them again.
 */
using System;
using UnityEngine;

public class BBBigImage : MonoBehaviour
{
	public GameObject blackFlag;
	public GameObject imageCanvas;
	/// <summary>
	/// Size assumed for every image shown by name, because formatPortrait(Texture) and
	/// formatLandscape(Texture) ignore the texture's own size, so named images always get a
	/// 768:1024 shape.
	/// </summary>
	public float defaultImageWidth = 768;
	public float defaultImageHeight = 1024;
	
	void Start()
	{
		doCloseImage();
	}
	
	public void setFlagColor(Color theColor)
	{
		blackFlag.renderer.material.color = theColor;
	}
	
	public void showImage(GameObject originalImage)
	{
		if(Screen.height > Screen.width)
		{
			formatPortrait(originalImage);
		}
		else
		{
			formatLandscape(originalImage);
		}
		
		imageCanvas.renderer.material.mainTexture = originalImage.renderer.material.mainTexture;
		
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}
	
	public void formatPortrait(GameObject originalImage)
	{
		float desiredWidth = Screen.width;
		// Example: a 1536-wide screen and a source x-scale of 768 give a ratio of 2, so all three
		// axes of the source scale are doubled onto the canvas.
		float imageScaleRatio = desiredWidth / originalImage.transform.localScale.x;
		imageCanvas.transform.localScale = originalImage.transform.localScale * imageScaleRatio;
	}
	
	public void formatLandscape(GameObject originalImage)
	{
		float desiredHeight = Screen.height;
		float imageScaleRatio = desiredHeight / originalImage.transform.localScale.y;
		imageCanvas.transform.localScale = originalImage.transform.localScale * imageScaleRatio;
	}
	
	public void showTexture(Texture texture, float useWidth, float useHeight)
	{
		if(Screen.height > Screen.width)
		{
			// Example: useWidth 1024 and useHeight 768 on a 768-wide portrait screen give a ratio
			// of 0.75 and a 768 by 576 canvas.
			float defaultImageRatio = Screen.width / useWidth;
			float defaultHeight = useHeight * defaultImageRatio;
			imageCanvas.transform.localScale = new Vector3(Screen.width, defaultHeight, 1.0f);
		}
		else
		{
			float defaultImageRatio = Screen.height / useHeight;
			float defaultWidth = useWidth * defaultImageRatio;
			imageCanvas.transform.localScale = new Vector3(defaultWidth, Screen.height, 1.0f);
		}
		
		imageCanvas.renderer.material.mainTexture = texture;
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);
	}

	public void showImage(string imageName)
	{
		// findImage can return null; the canvas is still sized and shown, with a null texture.
		Texture newTexture = findImage(imageName);
		
		if(Screen.height > Screen.width)
		{
			formatPortrait(newTexture);
		}
		else
		{
			formatLandscape(newTexture);
		}
		
		imageCanvas.renderer.material.mainTexture = newTexture;
		blackFlag.SetActive(true);
		imageCanvas.SetActive(true);		
	}
	
	public void formatPortrait(Texture texture)
	{
		// Example: a 1536-wide portrait screen gives a ratio of 2 and a 1536 by 2048 canvas.
		float defaultImageRatio = Screen.width / defaultImageWidth;
		float defaultHeight = defaultImageHeight * defaultImageRatio;
		imageCanvas.transform.localScale = new Vector3(Screen.width, defaultHeight, 1.0f);
	}
	
	public void formatLandscape(Texture texture)
	{
		float defaultImageRatio = Screen.height / defaultImageHeight;
		float defaultWidth = defaultImageWidth * defaultImageRatio;
		imageCanvas.transform.localScale = new Vector3(defaultWidth, Screen.height, 1.0f);
	}
	
	public Texture findImage(string name)
	{
		// Lookup order is the name as given, then the stripped name in the image directory, then
		// with "@2x", "~ipad" and "@2x~ipad" added; the first texture that loads wins, and null
		// comes back if none do.
		Texture shouldItWork = Resources.Load(name) as Texture;
		if(shouldItWork != null)
			return shouldItWork;
		
		// Replace removes these strings anywhere in the name, not only at its end.
		string nameWithoutExtension = name.Replace(".png", "").Replace(".jpg", "").Replace(".jpeg", "");
		
		string prefix = BBConfigManager.instance.stringForKey("gamebookPrefix");
		string imageDirectory = "GAML/" + prefix + "Images/";

		// Low resolution mode switches every later attempt to the ImagesLOW folder.
		if(BBOrientationController.instance.resolutionMode == OrientationResolution.Low)
			imageDirectory = "GAML/" + prefix + "ImagesLOW/";
		
		shouldItWork = Resources.Load(imageDirectory + nameWithoutExtension) as Texture;
		if(shouldItWork != null)
			return shouldItWork;
		
		shouldItWork = Resources.Load(imageDirectory + nameWithoutExtension + "@2x") as Texture;
		if(shouldItWork != null)
			return shouldItWork;
		
		shouldItWork = Resources.Load(imageDirectory + nameWithoutExtension + "~ipad") as Texture;
		if(shouldItWork != null)
			return shouldItWork;
		
		shouldItWork = Resources.Load(imageDirectory + nameWithoutExtension + "@2x~ipad") as Texture;
		
		return shouldItWork;		
	}
	
	public void doCloseImage()
	{
		blackFlag.SetActive(false);
		imageCanvas.SetActive(false);
	}
}
