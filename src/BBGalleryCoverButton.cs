/*
 * Gallery cover slot that turns into a thumbnail once its achievement is gained. Before that, a
 * touch shows the achievement's popup; after it, the touch opens the full image on "bigImage".
 */
using UnityEngine;

public class BBGalleryCoverButton : MonoBehaviour {
    public UISprite mySprite;
    public bool didAchieve;
    public Texture forceBigTexture;
    public string achievementID = "111PainterMasterpiece";
    public string thumbImageName = "altCoverThumb~ipad";
    public Color backdropColor = Color.black;
    public float forceWidth = 640f;
    public float forceHeight = 960f;
    public float spriteSizeFactor = 0.55f;

    public void Start() 
    {
        BBNotificationServer.instance.registerForLateLoad(gameObject);
    }
    public void lateLoad() 
    {
        updateDisplay();
    }

    public void updateDisplay() 
    {
        if(achievementID.Length < 1)
            return;
        if(BBAchievementController.instance.hasGainedAchievement(achievementID)) {
            if(mySprite == null)
                return;
            mySprite.gameObject.SetActive(true);
            mySprite.spriteName = thumbImageName;
            mySprite.MakePixelPerfect();
            // MakePixelPerfect sets native size first, so the size factor then scales that size,
            // for example to 55%.
            mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * spriteSizeFactor;
            // Set only after the sprite is shown, and doTouchUp relies on it to choose popup or
            // full image.
            didAchieve = true;
        }
    }
    public void doTouchUp() 
    {
        if(didAchieve == false) {
            BBAchievementPopup.popupWithAchievement(achievementID);
            return;
        }
        if(forceBigTexture != null) {
            GameObject bigImage = GameObject.Find("bigImage");
            BBBigImage newBigImage = bigImage.GetComponent<BBBigImage>();
            newBigImage.setFlagColor(backdropColor);
            newBigImage.showTexture(forceBigTexture, forceWidth, forceHeight);
            return;
        }
        GameObject specificImageObj = GameObject.Find("bigImage");
        BBBigImage specificBigImage = specificImageObj.GetComponent<BBBigImage>();
        specificBigImage.setFlagColor(backdropColor);
        specificBigImage.showTexture(forceBigTexture, forceWidth, forceHeight);

    }
}
