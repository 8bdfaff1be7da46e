using UnityEngine;
using System.Collections;

/// <summary>
/// Saved games in the documents folder: one JSON file per save, "save_&lt;name&gt;.txt" holding
/// the section and the archived items, and "saveGames.txt" listing the names, newest first.
/// </summary>
public class BBSaveGameController {

	string indexPath() {
		return BBSystemHelper.documentsDirectory() + "saveGames.txt";
	}

	string pathForName(string saveName) {
		return BBSystemHelper.documentsDirectory() + "save_" + saveName + ".txt";
	}

	public ArrayList saveGameNames() {
		string contents = BBSystemHelper.stringWithContentsOfFile(indexPath());
		if (contents == null) {
			return new ArrayList();
		}
		return BBJSONParser.JsonDecode(contents) as ArrayList;
	}

	/// <summary>
	/// Saves under the number of the character's section, so each section read is a bookmark; a
	/// save under an existing name replaces it and becomes the newest.
	/// </summary>
	public void save(BBCharacter character) {
		string saveName = string.Empty + character.currentSectionID;

		ArrayList items = new ArrayList();
		foreach (BBInventoryItem item in character.inventory.Values) {
			items.Add(item.archiveRepresentation());
		}
		Hashtable archive = new Hashtable();
		archive["section"] = character.currentSectionID;
		archive["items"] = items;
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(archive), pathForName(saveName));

		ArrayList names = saveGameNames();
		names.Remove(saveName);
		names.Insert(0, saveName);
		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(names), indexPath());
	}

	/// <summary>
	/// Null when there is no such save.
	/// </summary>
	public BBCharacter load(string saveName) {
		string contents = BBSystemHelper.stringWithContentsOfFile(pathForName(saveName));
		if (contents == null) {
			return null;
		}
		Hashtable archive = (Hashtable)BBJSONParser.JsonDecode(contents);
		BBCharacter character = new BBCharacter();
		character.currentSectionID = BBSystemHelper.intFromHashObject(archive["section"]);
		foreach (Hashtable itemArchive in archive["items"] as ArrayList) {
			BBInventoryItem item = new BBInventoryItem(itemArchive);
			character.inventory[item.gameID] = item;
		}
		return character;
	}

	public BBCharacter newestSave() {
		ArrayList names = saveGameNames();
		if (names.Count == 0) {
			return null;
		}
		return load(names[0] as string);
	}
}
