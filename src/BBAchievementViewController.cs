/*
 * Fills the achievement wall after late load. Buttons with an ID set in the scene keep it; the
 * empty ones take the remaining item achievements in list order. For example, with 5 achievements,
 * 2 fixed buttons and 4 empty ones, 3 empty buttons are filled and the last is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBAchievementViewController : MonoBehaviour {
    ArrayList achievementButtons = new ArrayList();

    public void Start() 
    {
        BBNotificationServer.instance.registerForLateLoad(gameObject);
    }

    public void lateLoad() 
    {
        achievementButtons.AddRange(FindObjectsOfType(typeof(BBAchievementButton)));
        List<BBAchievement> allAchievements = new List<BBAchievement>();
        allAchievements.AddRange(BBAchievementController.instance.itemAchievementList());
        
        foreach(BBAchievementButton aButton in achievementButtons) {
            if(aButton.achievementID == null || aButton.achievementID == string.Empty) {
            } else {
                BBAchievement found = BBAchievementController.instance.achievementWithGameID(aButton.achievementID);
                // Takes each fixed button's achievement out of the pool, so it is not shown a
                // second time on an empty button.
                allAchievements.Remove(found);
            }
        }
        int count = 0;
        foreach(BBAchievementButton aButton in achievementButtons) {
            if(aButton.achievementID != null && aButton.achievementID != string.Empty) {
                aButton.updateDisplay();
            } else if(allAchievements.Count > count) {
                aButton.achievementID = allAchievements[count].gameID;
                aButton.updateDisplay();
                count++;
            } else {
                aButton.achievementID = string.Empty;
                aButton.updateDisplay();
                aButton.gameObject.SetActive(false);
            }
        }
    }
}
