/*
 * Shows and cycles the text font set. The label is filled on late load and again after each
 * touch-up moves the font controller's set index by fontAdjustmentStep. The name comes from config
 * under the controller's key plus " font name", and BBUpdateFont is posted after a change.
 */
using UnityEngine;

public class BBFontStyleAdjustmentAction : MonoBehaviour
{
	public UILabel fontStyleLabel;
	public int fontAdjustmentStep = 1;
	
	public void Start()
	{
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad()
	{
		string key = BBFontController.instance.keyForTextFont() + " font name";
		
		fontStyleLabel.gameObject.SendMessage("setLabelContent", BBConfigManager.instance.stringForKey(key), SendMessageOptions.DontRequireReceiver);
	}
	
	void doTouchUp()
	{
		BBFontController.instance.incrementFontSetIndex(fontAdjustmentStep);
		
		string key = BBFontController.instance.keyForTextFont() + " font name";
		
		fontStyleLabel.gameObject.SendMessage("setLabelContent", BBConfigManager.instance.stringForKey(key), SendMessageOptions.DontRequireReceiver);
		
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
