/*
 * Chooses a texture for one inline picture and sizes the quad that shows it. loadTexture starts
 * from the images folder and switches to the low-res folder only when that folder holds an
 * imageSizeConfig asset. It loads the texture or a placeholder, then calls setSize and applies
 * finalWidth and finalHeight to the renderer's scale and to any BoxCollider. When the resource is
 * missing, a coroutine looks for a PNG file on disk and swaps it in once it has been read.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BBInlineImage : MonoBehaviour {
	public string resourceDirectory = string.Empty;
	public string imageName = string.Empty;
	public Vector2 listedImageSize;
	public float maxWidth = 300f;
	public float maxHeight = 500f;
	
	public float finalWidth;
	public float finalHeight;
	public bool showAtStart;
	
	public string fullRezImageName;
	public string placeholderName = "placeholder";
	
	public Renderer imageRenderer;
	
	/// <summary>
	/// Images without showAtStart wait for a caller to set imageName and listedImageSize, then call
	/// loadTexture.
	/// </summary>
	void Start () {
		if (showAtStart) {
			loadTexture();
		}
	}
	
	public void loadTexture() {
		resourceDirectory = BBGameController.instance.book.imagesDirectory();
		fullRezImageName = resourceDirectory;
		if (BBOrientationController.instance.resolutionMode == OrientationResolution.Low) {
			string lowrezPath = BBGameController.instance.book.imagesDirectoryLowrez();
			// The low-res folder is used only if it carries its imageSizeConfig text asset;
			// otherwise the full-size folder stays.
			TextAsset asset = Resources.Load(lowrezPath + "imageSizeConfig") as TextAsset;
			if (asset != null) {
				resourceDirectory = lowrezPath;
			}
		}
		string trimmedImageName = imageName;
		if (PlayerPrefs.GetInt("BBSkinMode", 0) == 1) {
			trimmedImageName = imageName.Replace("_col","");
		}
		fullRezImageName = resourceDirectory + trimmedImageName;
		Texture aTexture = Resources.Load(resourceDirectory + trimmedImageName) as Texture;
		if (aTexture == null) {
			aTexture = Resources.Load(placeholderName) as Texture;
			fullRezImageName = placeholderName;
			// The placeholder shows at once, and the coroutine may replace it later. By then the
			// scale has already been set from listedImageSize.
			StartCoroutine("loadAlternateImage");
		}
		
		setSize();
		imageRenderer.gameObject.transform.localScale = new Vector3(finalWidth,finalHeight,1);
		
		imageRenderer.material.mainTexture = aTexture;
		BoxCollider aCollider = gameObject.GetComponent<BoxCollider>();
		if (aCollider != null) {
			aCollider.size = new Vector3(finalWidth,finalHeight,1);
		}
		
	}
	
	IEnumerator loadAlternateImage() {
		// Builds an absolute path from the folder by dropping empty segments and the last two
		// tokens. For example, "a/b/c/" splits into a, b, c and an empty token, so only a and b
		// are kept, giving "/a/b/" plus the untrimmed imageName and ".png".
		string[] tokens = resourceDirectory.Split(new char[] {'/'});
		string url = string.Empty;
		for (int i=0;i<tokens.Length-2;i++) {
			if (tokens[i].Length == 0) {
				continue;
			}
			url = url + "/" + tokens[i];
		}
		url = url + "/" + imageName + ".png";
		if (!File.Exists(url)) {
			yield break;	
		}
			
		url = "file://" + url;
		WWW www = new WWW(url);
        yield return www;
		imageRenderer.material.mainTexture = www.texture;			
		
	}
	
	void setSize() {
		maxHeight = BBOrientationController.instance.maxInlineImageHeight;
		maxWidth = BBOrientationController.instance.maxInlineImageWidth;
		finalWidth = listedImageSize.x;
		finalHeight = listedImageSize.y;
		
		// A side equal to its limit counts as over and goes through scaling. Because at least one
		// ratio is then 1 or less, the chosen scale never enlarges the image.
		if ((finalWidth < maxWidth) && (finalHeight < maxHeight)) {
			return;
		}
		
		// Scales by the tighter limit: 1000x500 with max width 600 gives scale 0.6, so 600x300.
		float scale = maxHeight/finalHeight;
		if (maxWidth/finalWidth < scale) {
			scale = maxWidth/finalWidth;
		}
		finalWidth = finalWidth * scale;
		finalHeight = finalHeight * scale;
		
		// After the fit to the maximum size, a second pass shrinks the image to the screen width,
		// keeping its aspect ratio.
		if (finalWidth > BBGameScreen.Width()) {
			scale = BBGameScreen.Width()/finalWidth;
			finalWidth = finalWidth * scale;
			finalHeight = finalHeight * scale;
		}
		
	}
}
