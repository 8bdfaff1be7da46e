using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One section of the book. tokenList holds what BBLayoutSection lays out: words (strings),
/// layout tags (Hashtables) and links (BBStoryLink; a link's words but the last come first, as
/// plain words). Text tokens are split on white space and each newline becomes a parabreak.
/// </summary>
public class BBSection {

	public int sectionID;
	public int displayID;
	public bool hasTweet;
	public ArrayList tokenList = new ArrayList();

	ArrayList tokens;
	Hashtable sectionMap;
	ArrayList configs = new ArrayList();

	public BBSection(int aSectionID, ArrayList sectionTokens, Hashtable aSectionMap) {
		sectionID = aSectionID;
		displayID = aSectionID;
		tokens = sectionTokens;
		sectionMap = aSectionMap;
		reparseContent(null);
	}

	static BBSection configSection;

	/// <summary>
	/// The section's config tokens become temp config: a new section's replace the temp layer, the
	/// same section's (a reflow) are added again, so combat's round updates stay.
	/// </summary>
	public void applyConfigs() {
		if (configSection != this) {
			configSection = this;
			BBConfigManager.instance.resetTempConfig();
		}
		foreach (Hashtable config in configs) {
			BBConfigManager.instance.addTempConfigEntries(config);
		}
	}

	/// <summary>
	/// Rebuilds tokenList; while PlayerPrefs BBShowBackButtons is 1 it ends with a link back to
	/// each section whose map entry leads here.
	/// </summary>
	public void reparseContent(object unused) {
		tokenList.Clear();
		configs.Clear();
		hasTweet = false;

		if (tokens != null) {
			foreach (Hashtable token in tokens) {
				addToken(token);
			}
		}

		if (PlayerPrefs.GetInt("BBShowBackButtons", 0) == 1) {
			addBackLinks();
		}
	}

	void addToken(Hashtable token) {
		string type = token["type"] as string;
		if (type == "text") {
			addText(token["value"] as string);
			return;
		}
		if (type == "config") {
			configs.Add(token["value"] as Hashtable);
			return;
		}
		if (type == "tweet") {
			hasTweet = true;
			return;
		}

		BBStoryLink link = linkForToken(type, token);
		if (link == null) {
			tokenList.Add(token);
			return;
		}
		for (int i = 0; i < link.linkWords.Count - 1; i++) {
			tokenList.Add(link.linkWords[i]);
		}
		tokenList.Add(link);
	}

	static BBStoryLink linkForToken(string type, Hashtable token) {
		switch (type) {
		case "link":
			return new BBStoryLink(token);
		case "rollLink":
			return new BBRollLink(token);
		case "modRollLink":
			return new BBModRollLink(token);
		case "difficultyLink":
			return new BBDifficultyLink(token);
		case "inputLink":
			return new BBInputLink(token);
		case "itemLink":
			return new BBItemLink(token);
		case "combatLink":
			return new BBCombatLink(token);
		}
		return null;
	}

	void addText(string text) {
		if (text == null) {
			return;
		}
		string[] paragraphs = text.Split('\n');
		for (int i = 0; i < paragraphs.Length; i++) {
			if (i > 0) {
				tokenList.Add(tagWithType("parabreak"));
			}
			tokenList.AddRange(paragraphs[i].Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries));
		}
	}

	static Hashtable tagWithType(string type) {
		Hashtable tag = new Hashtable();
		tag["type"] = type;
		return tag;
	}

	void addBackLinks() {
		if (sectionMap == null) {
			return;
		}
		List<int> sources = new List<int>();
		foreach (DictionaryEntry entry in sectionMap) {
			ArrayList targets = entry.Value as ArrayList;
			if (targets == null) {
				continue;
			}
			foreach (object target in targets) {
				if (BBSystemHelper.intFromHashObject(target) == sectionID) {
					sources.Add(BBSystemHelper.intFromHashObject(entry.Key));
					break;
				}
			}
		}
		sources.Sort();

		foreach (int source in sources) {
			Hashtable backLink = tagWithType("link");
			backLink["value"] = "Back to " + source;
			backLink["section"] = source;
			tokenList.Add(tagWithType("parabreak"));
			addToken(backLink);
		}
	}
}
