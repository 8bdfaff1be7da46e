/*
 * Once late load has run, asks every child gallery button to refresh through "updateDisplay".
 */
using UnityEngine;


public class BBArtGalleryViewController : MonoBehaviour {
    public void Start() 
    {
        BBNotificationServer.instance.registerForLateLoad(gameObject);
    }
    public void lateLoad() 
    {
        BroadcastMessage("updateDisplay", SendMessageOptions.DontRequireReceiver);
    }

}
