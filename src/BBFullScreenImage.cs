/*
 * Loads a named image from a resource directory into an inline image and fades it in over a
 * backdrop. A touch runs the other fade on both faders and then destroys the whole object.
 */
using UnityEngine;

public class BBFullScreenImage : MonoBehaviour {
    public bool showOnStart;
    public string resourceDirectory = string.Empty;
    public string imageName = string.Empty;
    public Camera popupCamera;
    
    public BBSimpleFader blackBackdrop;
    public BBSimpleFader imageFader;
    public BBInlineImage image;

    void Start() 
    {
        if(showOnStart) {
            showImage();
        }
    }
    public void showImage() 
    {
        image.resourceDirectory = resourceDirectory;
        image.imageName = imageName;
        image.loadTexture();
        blackBackdrop.startFade();
        imageFader.startFade();
    }
    void doTouchUp() 
    {
        blackBackdrop.startFadeIn(false);
        imageFader.startFadeIn(false);

        // The one-second delay before destroying gives the faders time to run.
        Invoke("delayedDestroy", 1.0f);
    }
    void delayedDestroy() 
    {
        Destroy(gameObject);
    }
}
