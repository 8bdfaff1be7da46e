/*
 * Maps story links to arrow-style buttons for the current layout and styles each button by link
 * type. buttonForStorylink refreshes the link's state for the character and returns the button
 * already mapped to that link. Otherwise it takes a parked button, or a new one from the prefab
 * when none is parked, then wires, names and sizes it. clearLinks parks every mapped button far
 * below the scene and returns it to the pool. Sprite keys are read from config in Start, keeping
 * only the text before the first dot.
 */
using UnityEngine;
using System.Collections;

public class BBLayoutLinkManager : MonoBehaviour {
	public BBGameController gameController;
	public GameObject arrowButtonPrefab;
	public BBMasterLayout linkDelegate;
	
	Hashtable links = new Hashtable();
	ArrayList unusedButtons = new ArrayList();
	ArrayList linksInOrder = new ArrayList();
	
	string arrowOnKey;
	string arrowOffKey;
	string blockOnKey;
	string blockOffKey;
	string skillOnKey;
	string skillOffKey;
	string combatOnKey;
	string combatOffKey;
	string tradeOnKey;
	string tradeOffKey;
	string rollOnKey;
	string rollOffKey;
	
	float minFontSize;
	float maxFontSize;
	float minButtonScale;
	float maxButtonScale;
	
	public float linkScaleFactor = 1f;
	
	public void Start() {
		gameController = BBGameController.instance;
		arrowOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_ARROW");
		arrowOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ARROW_OFF");
		
		blockOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_BLOCK");
		blockOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_BLOCK_OFF");
		
		skillOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_SKILL");
		skillOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_SKILL_OFF");
		
		combatOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_FIGHT");
		combatOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_FIGHT_OFF");
		
		tradeOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_TRADE");
		tradeOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_TRADE_OFF");
			
		rollOnKey  = keyWithConfig("BBLINK_BUTTON_IMAGE_ROLL");
		rollOffKey = keyWithConfig("BBLINK_BUTTON_IMAGE_ROLL_OFF");
	
	}
	
	public void preloadLinkSections() {
		foreach (BBStoryLink aLink in links.Keys) {
			BBLayoutImage linkImage = links[aLink] as BBLayoutImage;
			// Messages go by name with DontRequireReceiver, so buttons lacking the handler are
			// skipped without error.
			linkImage.gameObject.SendMessage("preloadSection",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void notifyLinks() {
		foreach (BBStoryLink aLink in links.Keys) {
			BBLayoutImage linkImage = links[aLink] as BBLayoutImage;
			linkImage.gameObject.SendMessage("placeRemoteCollider",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void refreshLinks() {
		foreach (BBStoryLink aLink in links.Keys) {
			BBLayoutImage linkImage = links[aLink] as BBLayoutImage;
			// Re-styles each button for the character's current state before sending
			// placeRemoteCollider.
			refreshLink(linkImage);
			linkImage.gameObject.SendMessage("placeRemoteCollider",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void clearLinks() {
		foreach (BBStoryLink aLink in links.Keys) {
			BBLayoutImage linkImage = links[aLink] as BBLayoutImage;
			// Parked buttons stay in the scene at y -10000. The map is emptied only after the
			// loop, since changing a Hashtable while enumerating it throws.
			linkImage.gameObject.transform.position = Vector3.down*10000;
			linkImage.gameObject.name = "parkedLink";
			// Broadcasting also reaches child widgets under the button.
			linkImage.gameObject.BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
			unusedButtons.Add(linkImage);
		}
		links.Clear();
		linksInOrder.Clear();
	}
	
	BBLayoutImage nextAvailableButton() {
		// Reuses the oldest parked button first; a new button comes from arrowButtonPrefab.
		if (unusedButtons.Count > 0) {
			BBLayoutImage aButton = unusedButtons[0] as BBLayoutImage;
			unusedButtons.RemoveAt(0);
			return aButton;
		}
		GameObject newButton = (GameObject)Instantiate(arrowButtonPrefab);
		BBLayoutImage outButton = newButton.GetComponent<BBLayoutImage>();
		return outButton;
	}
		
	public float scaleForButton() {
		if (minFontSize == 0) {
			// only once
			minFontSize = BBConfigManager.instance.floatForKey("minFontSize");
			maxFontSize = BBConfigManager.instance.floatForKey("maxFontSize");
			minButtonScale = BBConfigManager.instance.floatForKey("minButtonScale"); 
			maxButtonScale = BBConfigManager.instance.floatForKey("maxButtonScale"); 
		}
		
		// Maps the player's font size (10 when unset) onto the button scale range; Lerp clamps the
		// fraction to 0..1. With fonts 8 to 16, scales 0.4 to 0.8 and a size of 12, the fraction
		// is 0.5, giving 0.6 before linkScaleFactor.
		float playerFontSize = PlayerPrefs.GetFloat("BBFontSize", 10f);
		float totalDiff = (maxFontSize - minFontSize);
		float fontPosition = (playerFontSize - minFontSize);
		
		return Mathf.Lerp(minButtonScale, maxButtonScale, fontPosition/totalDiff) * linkScaleFactor;
	}
	
	public BBLayoutImage buttonForStorylink(BBStoryLink link) {
		link.updateStateForCharacter(gameController.character);
		// A link already in the map keeps its button: its state is refreshed, but its sprite and
		// name are not.
		if (links[link] != null) {
			return links[link] as BBLayoutImage;
		}
		
		BBLayoutImage linkImage = nextAvailableButton();
		links[link] = linkImage;
		
		linksInOrder.Add(link);
		
		BBStoryLinkAction storyLinkAction = linkImage.gameObject.GetComponent<BBStoryLinkAction>();
		storyLinkAction.linkDelegate = linkDelegate;
		storyLinkAction.storyLink = link;
		if (link.isBlock()) {
			storyLinkAction.gameObject.name = "Autoplay_blockedLink";
		} else {
			storyLinkAction.gameObject.name = "Autoplay_activeLink";
		}
		
		// Set before adjustSprite, which multiplies the sprite's pixel-perfect size by it.
		linkImage.imageScale = scaleForButton();
		// The off key becomes the normal and hover sprite; the on key becomes the pressed sprite.
		linkImage.adjustSprite(offKeyForType(link.type), onKeyForType(link.type));
		return linkImage;
	}
	
	public void refreshLink(BBLayoutImage linkImage) {
		BBStoryLinkAction storyLinkAction = linkImage.gameObject.GetComponent<BBStoryLinkAction>();
		// Repeats the naming and sprite setup for a mapped button, reading the link from its
		// BBStoryLinkAction.
		storyLinkAction.storyLink.updateStateForCharacter(gameController.character);
		
		if (storyLinkAction.storyLink.isBlock()) {
			storyLinkAction.gameObject.name = "Autoplay_blockedLink";
		} else {
			storyLinkAction.gameObject.name = "Autoplay_activeLink";
		}
		
		linkImage.imageScale = scaleForButton();
		linkImage.adjustSprite(offKeyForType(storyLinkAction.storyLink.type), onKeyForType(storyLinkAction.storyLink.type));
	}
	
	string keyWithConfig(string config) {
		string value = BBConfigManager.instance.stringForKey(config);
		// Keeps the text before the first dot, so "arrow.png" gives the key "arrow"; a value
		// without a dot is returned whole.
		string[] tokens = value.Split(new char[] {'.'});
		return tokens[0];
	}
	
	/// <summary>
	/// STAT, ITEM and RIDDLE share the roll sprites, and any type not listed falls back to the
	/// block sprites.
	/// </summary>
	public string onKeyForType(BBLinkType linkType) {
		if (linkType == BBLinkType.PASSAGE) {
			return arrowOnKey;
		}
		if (linkType == BBLinkType.BLOCK) {
			return blockOnKey;
		}
		if (linkType == BBLinkType.COMBAT) {
			return combatOnKey;
		}
		if (linkType == BBLinkType.ROLL) {
			return rollOnKey;
		}
		if (linkType == BBLinkType.SKILL) {
			return skillOnKey;
		}
		if (linkType == BBLinkType.TRADE) {
			return tradeOnKey;
		}
		if (linkType == BBLinkType.STAT) {
			return rollOnKey;
		}
		if (linkType == BBLinkType.ITEM) {
			return rollOnKey;
		}
		if (linkType == BBLinkType.RIDDLE) {
			return rollOnKey;
		}
		return blockOnKey;
	}
	
	/// <summary>
	/// Same mapping as onKeyForType, for the released state used as the normal and hover sprite.
	/// </summary>
	public string offKeyForType(BBLinkType linkType) {
		if (linkType == BBLinkType.PASSAGE) {
			return arrowOffKey;
		}
		if (linkType == BBLinkType.BLOCK) {
			return blockOffKey;
		}
		if (linkType == BBLinkType.COMBAT) {
			return combatOffKey;
		}
		if (linkType == BBLinkType.ROLL) {
			return rollOffKey;
		}
		if (linkType == BBLinkType.SKILL) {
			return skillOffKey;
		}
		if (linkType == BBLinkType.TRADE) {
			return tradeOffKey;
		}
		if (linkType == BBLinkType.STAT) {
			return rollOffKey;
		}
		if (linkType == BBLinkType.ITEM) {
			return rollOffKey;
		}
		if (linkType == BBLinkType.RIDDLE) {
			return rollOffKey;
		}
		return blockOffKey;
	}
}
