/*
 * Shows one achievement slot, with a label and a sprite that appears once the achievement is
 * gained. The controller supplies the record, the gained state and the sprite scale. Touching the
 * slot queues a popup for its achievement and posts the "BBPlayBoxCheck" sound notification.
 */
using UnityEngine;

public class BBAchievementButton : MonoBehaviour {
    public UISprite mySprite;
    public UILabel myLabel;

    public string achievementID = string.Empty;
    public bool turnOffTextWhenAchieved = true;

    void Start() 
    {
        mySprite.MakePixelPerfect();
        // MakePixelPerfect sets the sprite to its native size, so the wall scale factor is applied
        // after it.
        mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * BBAchievementController.instance.achievementSpriteScaleFactor;
    }

    void OnDrawGizmos() 
    {
    }

    public void updateDisplay() 
    {
        // An empty ID hides the sprite and clears the label; the view controller uses this for
        // slots it has no achievement for.
        if(achievementID.Length < 1) {
            mySprite.gameObject.SetActive(false);
            if(myLabel != null)
                myLabel.text = string.Empty;
            return;
        }
        BBAchievement achieve = BBAchievementController.instance.achievementWithGameID(achievementID);
        if(achieve == null) {
            Debug.Log("CANNOT FIND ACHIEVEMENT: " + achievementID);
            // The label and sprite are left as they are when the lookup fails.
            return;
        }
        if(myLabel != null) {
            myLabel.text = achieve.shortName();
        }
        // The achievementID is a gameID, and the controller increments the gameID as well as the
        // "ACH" key on every gain, so this string lookup works.
        if(BBAchievementController.instance.hasGainedAchievement(achievementID)) {
            mySprite.gameObject.SetActive(true);
            // The sprite name is the thumbnail file name without ".png"; it is made pixel perfect
            // again and rescaled, because the sprite changed.
            mySprite.spriteName = achieve.wallImage.Replace(".png", string.Empty);
            mySprite.MakePixelPerfect();
            mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * BBAchievementController.instance.achievementSpriteScaleFactor;
            if(turnOffTextWhenAchieved && myLabel != null) {
                myLabel.gameObject.SetActive(false);
            }
        }
    }
    public void doTouchUp() 
    {
        BBAchievementPopup.popupWithAchievement(achievementID);
        BBNotificationServer.instance.postNotification("BBPlayBoxCheck");
    }
}
