/*
 * Shows one art gallery slot tied to an image achievement, in a colour or a greyscale variant.
 * Once the achievement is gained, it sets the thumbnail sprite and remembers the image name; a
 * touch then sends the image and a backdrop colour to the "bigImage" object.
 */
using UnityEngine;

public class BBBotZArtGalleryButton : MonoBehaviour {
    public string imageName;
    public UISprite mySprite;
    public UILabel label;
    public string achievementID = string.Empty;
    public bool isColor = true;

    public void updateDisplay() 
    {
        if(achievementID.Length < 1) {
            mySprite.gameObject.SetActive(false);
            return;
        }

        BBAchievement achieve = BBAchievementController.instance.achievementWithGameID(achievementID);
        if(isColor && label != null) {
            // Same text before the first colon as BBAchievement.shortName; only colour slots with
            // a label get it.
            label.text = achieve.description.Split(":"[0])[0];
        }
        if(BBAchievementController.instance.hasGainedAchievement(achievementID)) {
            mySprite.gameObject.SetActive(true);
            string spriteName = achieve.wallImage.Replace(".png", string.Empty);
            // imageName is set only here, after a gain, so touches on slots not yet earned do
            // nothing.
            imageName = achieve.imageRequired;
            if(isColor == false) {
                // The greyscale variant uses the same names with "_col" removed, for example
                // "cat_col" becomes "cat".
                spriteName = spriteName.Replace("_col", string.Empty);
                imageName = imageName.Replace("_col", string.Empty);
            }
            mySprite.spriteName = spriteName;
            mySprite.MakePixelPerfect();
            mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * 0.5f;
            // A thumbnail wider than it is tall is turned 90 degrees.
            if(mySprite.gameObject.transform.localScale.x > mySprite.gameObject.transform.localScale.y) {
                mySprite.gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
            }
        }
    }
    public void doTouchUp() 
    {
        if(imageName == null || imageName.Length < 1)
            return;
        GameObject bigImage = GameObject.Find("bigImage");
        if(isColor) {
            // Colour images get a black backdrop colour and greyscale images a white one.
            bigImage.SendMessage("setFlagColor", Color.black, SendMessageOptions.DontRequireReceiver);
        } else {
            bigImage.SendMessage("setFlagColor", Color.white, SendMessageOptions.DontRequireReceiver);
        }
        bigImage.SendMessage("showImage", imageName, SendMessageOptions.DontRequireReceiver);
        BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
    }
}
