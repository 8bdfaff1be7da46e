using UnityEngine;
using System.Collections;

/// <summary>
/// A dice roll ("dice" dice, default 2). The roll is kept as two "roll" items, gameID and gameID
/// plus the total, and once made it blocks the link.
/// </summary>
public class BBRollLink : BBPopupLink {

	public int diceCount = 2;
	public int totalRoll;

	public BBRollLink(Hashtable aRecord) : base(aRecord) {
		if (record["dice"] != null) {
			diceCount = BBSystemHelper.intFromHashObject(record["dice"]);
		}
	}

	public override BBLinkType activeLinkType() {
		return BBLinkType.ROLL;
	}

	public override bool isActiveFor(BBCharacter character) {
		if (character.inventoryItemQuantity(gameID) > 0) {
			return false;
		}
		return base.isActiveFor(character);
	}

	public virtual bool isSimpleRoll() {
		return true;
	}

	public static ArrayList randomDiceValues(int count) {
		ArrayList values = new ArrayList();
		for (int i = 0; i < count; i++) {
			values.Add(Random.Range(1, 7));
		}
		return values;
	}

	/// <summary>
	/// Rolls at once with quick dice on (PlayerPrefs BBQuickdiceOn); else the scene's dice thrower
	/// sends the values to popupDelegate, which hands them back here.
	/// </summary>
	public override void doPopup() {
		if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1) {
			rollDidFinishWithValues(randomDiceValues(diceCount));
			return;
		}
		BBDiceThrower diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		diceThrower.rollDelegate = popupDelegate;
		diceThrower.delegateMessage = "rollDidFinishWithValues";
		diceThrower.throwDice(diceCount);
	}

	public void rollDidFinishWithValues(ArrayList values) {
		int total = 0;
		foreach (object value in values) {
			total += (int)value;
		}
		totalRoll = total;
		rollDidCompleteWithTotal(total);

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(simpleRollPopupContent());
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0, simpleRollPopupOkButton());
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0, "finishPopup", this);
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// OK: the dice are cleared, as combat clears them when it ends, then the roll completes.
	/// </summary>
	public override void performPopupButtonAction(int actionIndex) {
		GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>().reset();
		finishPopup();
	}

	public virtual void rollDidCompleteWithTotal(int diceResultsTotal) {
		pickupLinkItem(diceResultsTotal);
	}

	protected void pickupLinkItem(int rollTotal) {
		BBCharacter character = BBGameController.instance.character;
		character.pickupItem(new BBInventoryItem(gameID, "roll", gameID, 1, 0));
		character.pickupItem(new BBInventoryItem(gameID + rollTotal, "roll", gameID + rollTotal, 1, 0));
	}

	/// <summary>
	/// Config "roll result" with &lt;insert&gt; replaced by the total.
	/// </summary>
	public virtual string simpleRollPopupContent() {
		return BBConfigManager.instance.stringForKey("roll result").Replace("<insert>", string.Empty + totalRoll);
	}

	public virtual string simpleRollPopupOkButton() {
		return BBConfigManager.instance.stringForKey("roll finish");
	}
}
