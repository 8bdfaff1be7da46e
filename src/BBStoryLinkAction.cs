using UnityEngine;
using System.Collections;

/// <summary>
/// On a link button: a tap follows a passage link, starts the combat of a combat link, or shows
/// the popup (and dice) of any other popup link.
/// </summary>
public class BBStoryLinkAction : MonoBehaviour {

	public BBMasterLayout linkDelegate;
	public BBStoryLink storyLink;

	void doTouchUp() {
		if (storyLink.isBlock()) {
			return;
		}

		BBRollLink rollLink = storyLink as BBRollLink;
		if (rollLink != null && !rollLink.isSimpleRoll()) {
			BBNotificationServer.instance.postNotification("BBCrossfadeToCombat");
			BBFFCombatController combatController = FindObjectOfType(typeof(BBFFCombatController)) as BBFFCombatController;
			combatController.startCombat(storyLink as BBCombatLink);
			return;
		}

		BBPopupLink popupLink = storyLink as BBPopupLink;
		if (popupLink != null) {
			popupLink.popupDelegate = gameObject;
			popupLink.doPopup();
			return;
		}

		linkDelegate.linkActionTo(storyLink.section);
	}

	public void rollDidFinishWithValues(ArrayList values) {
		(storyLink as BBRollLink).rollDidFinishWithValues(values);
	}

	public void popupRollDidComplete() {
		linkDelegate.rollDidComplete();
	}

	/// <summary>
	/// Sent by the link manager after a turn: reads the target section into the book's cache.
	/// </summary>
	void preloadSection() {
		BBGameController.instance.book.sectionWithID(storyLink.section);
	}
}
