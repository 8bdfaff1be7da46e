/*
 * A click starts restoring gained achievements from PlayerPrefs.
 */
using UnityEngine;

public class BBLoadGameCenterAchieves : MonoBehaviour {
    void OnClick() 
    {
        BBAchievementController.instance.loadGameCenterProgress();
    }
}
