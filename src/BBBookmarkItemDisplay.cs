/*
 * One bookmark row: setBookmark sets its name and label, and pressing the row asks for
 * confirmation in the shared popup. Confirming closes settings and fades out through the scene's
 * SimpleFader. When that fade finishes, the saved game is loaded, the layout reflows to its
 * section and flips to it, and the fader fades back in.
 */
using UnityEngine;

public class BBBookmarkItemDisplay : MonoBehaviour {

	public string bookmarkName;
	public UILabel label;
	public BBSimpleFader theFader;
	
	public void setBookmark(string name) {
		label.text = name;
		bookmarkName = name;
	}
	
	void buttonDidPress() {
		string format = BBConfigManager.instance.stringForKey("use item");
		// The "use item" string carries an "<insert>" placeholder that is replaced by the bookmark
		// name.
		string useItemString = format.Replace("<insert>", bookmarkName);
		
        BBUIPopupPanel.sharedPopupPanel.setPopupContents(useItemString);
        BBUIPopupPanel.sharedPopupPanel.buttonCount=2;
		
        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, BBConfigManager.instance.stringForKey("use item yes"));
        // The popup calls these methods by name on this gameObject; "nop" is the cancel action.
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "doUseBookmark",gameObject);

        BBUIPopupPanel.sharedPopupPanel.setButtonLabel(1, BBConfigManager.instance.stringForKey("use item no"));
        BBUIPopupPanel.sharedPopupPanel.setButtonAction(1, "nop",gameObject);
		
        BBUIPopupPanel.sharedPopupPanel.showPopup();		
	}
	
	public void doUseBookmark() {
		BBNotificationServer.instance.postNotification("BBCloseSettingsNotification");	
		
		GameObject sharedFader = GameObject.Find("SimpleFader");
		// Kept in a field because fadeOutComplete reuses it, so that method depends on this one
		// having run first.
		theFader = sharedFader.GetComponent<BBSimpleFader>();
		theFader.target = gameObject;
		theFader.action = "fadeOutComplete";
		theFader.turnOnCamera();
		theFader.startFade();
	}
	
	public void fadeOutComplete() {
		BBNotificationServer.instance.postNotification("BBSlideOutBookmark");	
		BBGameController.instance.loadSavedGame(bookmarkName);
		
		BBMasterLayout masterLayout = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		// The image cache is cleared before reflowing with the loaded game's section.
		masterLayout.imageManager.clearCache();
		masterLayout.reflowWithSection(BBGameController.instance.section);
		
		masterLayout.pageFlipper.doSectionChangeFlip(false);
		
		// Retargeted to the fader itself so that turnOffCamera runs on it once the fade-in ends.
		theFader.target = theFader.gameObject;
		theFader.action = "turnOffCamera";
		theFader.startFadeIn(true);
	}
}
