/*
 * On touch-up, steps the font size stored in PlayerPrefs (10 when unset) by fontAdjustmentStep,
 * clamps it to the configured bounds, shows it and posts BBUpdateFont.
 */
using UnityEngine;

public class BBFontSizeAdjustmentAction : MonoBehaviour
{
	public UILabel fontSizeLabel;
	public int fontAdjustmentStep = 1;
	
	void Start()
	{
		float fontSize = PlayerPrefs.GetFloat("BBFontSize", 10);
		fontSizeLabel.text = "" + fontSize;
	}
	
	void doTouchUp()
	{
		float fontSize = PlayerPrefs.GetFloat("BBFontSize", 10);
		int maxFontSize = BBConfigManager.instance.intForKey("maxFontSize");
		int minFontSize = BBConfigManager.instance.intForKey("minFontSize");
		
		fontSize += fontAdjustmentStep;
		// Max is checked before min, so min wins if the bounds cross; example: size 10, step 1,
		// max 10 gives 11, then 10.
		if(fontSize > maxFontSize)
			fontSize = maxFontSize;
		if(fontSize < minFontSize)
			fontSize = minFontSize;
		
		PlayerPrefs.SetFloat("BBFontSize", fontSize);
		fontSizeLabel.text = "" + fontSize;
		BBNotificationServer.instance.postNotification("BBUpdateFont");
	}
}
