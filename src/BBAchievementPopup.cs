/*
 * Shows gained achievements one at a time from a queue on a single popup object, which the static
 * entry finds by the name set in Start. A shown popup closes after about four seconds. If more
 * entries are queued, the next one pops half a second later, and isPopped stays true so that no
 * second chain starts.
 */
using UnityEngine;
using System.Collections;

public class BBAchievementPopup : MonoBehaviour {
    bool isPopped;
    string currentlyPopped = string.Empty;

    public UILabel achievementLabel;
    ArrayList achievementQueue = new ArrayList();
    public string contentKey = "achievement gained";

    public static void popupWithAchievement(string achievementID) 
    {
        // The lookup relies on Start having renamed the object, and on that object being active in
        // the scene.
        GameObject newPopup = GameObject.Find("BBAchievementPopup");
        BBAchievementPopup newScript = newPopup.GetComponent<BBAchievementPopup>();
        newScript.addAchievementToQueue(achievementID);

        newScript.startPopQueue();
    }

    void Start() 
    {
        name = "BBAchievementPopup";
    }

    void test() 
    {
        popupWithAchievement("105EliteZombieKiller");
        popupWithAchievement("113BirthdayWarlock");
        popupWithAchievement("117PhoneJacker");
    }

    public void addAchievementToQueue(string achievementID) 
    {
        achievementQueue.Add(achievementID);
    }

    public void popupWithAchievementID(string achievementID) 
    {
        BBAchievement achieve = BBAchievementController.instance.achievementWithGameID(achievementID);
        if(achieve == null) {
            Debug.Log("cannot find achievement! " + achievementID);
            unPop();
            return;
        }
        // The text comes from config under contentKey, with "<insert>" replaced by the
        // achievement's full description.
        string labelText = BBConfigManager.instance.stringForKey(contentKey).Replace("<insert>", achieve.description);
        achievementLabel.text = labelText;
        currentlyPopped = achievementID;
        BBPopupper.lerpPop(transform);
        // currentlyPopped tags this display, so a timer started for an earlier popup sees the
        // change and stops.
        StartCoroutine(checkUnpop(achievementID));
    }
    public void startPopQueue() 
    {
        // Guards against a second chain while one popup is showing; queued entries wait for unPop.
        if(isPopped)
            return; 
        popNextAchievement();
    }
    public void popNextAchievement() 
    {
        if(achievementQueue.Count == 0)
            return;
        isPopped = true;
        string desiredAchievement = achievementQueue[0] as string;
        achievementQueue.RemoveAt(0);
        popupWithAchievementID(desiredAchievement);
    }
    public void unPop() 
    {
        if(isPopped == false)
            return;
        BBPopupper.lerpUnpop(transform);
        
        if(achievementQueue.Count == 0) {
            isPopped = false;
        } else {
            // isPopped stays true during the delay, so a startPopQueue call in that half second
            // adds to the queue and does not pop over it.
            Invoke("popNextAchievement", 0.5f);
        }
    }

    IEnumerator checkUnpop(string achievementToUnpop) 
    {
        // Polls every 0.25 s for 4 s (16 waits), so a newer popup cancels this close within a
        // quarter second.
        float checkUnpopTime = 4f;
        while(checkUnpopTime > 0f) {
            if(achievementToUnpop != currentlyPopped)
                yield break;
            
            yield return new WaitForSeconds(0.25f);
            checkUnpopTime -= 0.25f;
        }
        if(achievementToUnpop == currentlyPopped) {
            unPop();
        }
    }

}
