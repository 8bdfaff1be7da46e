using UnityEngine;
using System.Collections;

/// <summary>
/// A link in a section's text, built from its token: "value" holds the link words, "section" the
/// target and "required" the gameIDs that must all be held, else the link is blocked.
/// </summary>
public class BBStoryLink {

	public Hashtable record;
	public int section;
	public ArrayList linkWords = new ArrayList();
	public ArrayList requiredItems = new ArrayList();
	public BBLinkType type;

	public BBStoryLink(Hashtable aRecord) {
		record = aRecord;
		section = BBSystemHelper.intFromHashObject(record["section"]);

		string words = record["value"] as string;
		if (words != null) {
			linkWords.AddRange(words.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
		}
		if (record["required"] is ArrayList) {
			requiredItems.AddRange(record["required"] as ArrayList);
		}
		type = activeLinkType();
	}

	public bool isBlock() {
		return type == BBLinkType.BLOCK;
	}

	public void updateStateForCharacter(BBCharacter character) {
		type = isActiveFor(character) ? activeLinkType() : BBLinkType.BLOCK;
	}

	public virtual BBLinkType activeLinkType() {
		return BBLinkType.PASSAGE;
	}

	public virtual bool isActiveFor(BBCharacter character) {
		foreach (object requiredID in requiredItems) {
			if (character.inventoryItemQuantity(string.Empty + requiredID) <= 0) {
				return false;
			}
		}
		return true;
	}
}
