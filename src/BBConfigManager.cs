/*
 * Keeps one lazily built configuration table, merged from a JSON asset in Resources and three
 * layers that callers fill and clear at run time. Every add or reset rebuilds the merged table
 * and, when the scene has a notification server, posts BBConfigDidUpdate so listeners reread
 * values. The typed getters read only the merged table, and the static helpers parse size strings,
 * evaluate filter tags and open configured links.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// Key/value configuration in layers: the base from Resources/BBConfig, then the game (engine)
/// config, the book config and temp entries (sections, combat), each later layer overriding the
/// earlier ones in configuration.
/// </summary>
public class BBConfigManager {

	private static BBConfigManager sharedInstance = null;
	public static BBConfigManager instance {
		get {
			// Built on first access, so the Resources asset is read once, when a value is first
			// asked for.
			if (sharedInstance == null) {
				sharedInstance = new BBConfigManager();
			}
			return sharedInstance;
		}
	}

	public Hashtable configuration = new Hashtable();

	Hashtable baseConfig = new Hashtable();
	Hashtable gameConfig = new Hashtable();
	Hashtable bookConfig = new Hashtable();
	Hashtable tempConfig = new Hashtable();

	BBConfigManager() {
		TextAsset configAsset = Resources.Load("BBConfig") as TextAsset;
		if (configAsset != null) {
			baseConfig = (Hashtable)BBJSONParser.JsonDecode(configAsset.text);
		} else {
			Debug.Log("CANNOT FIND BBConfig");
		}
		mergeLayers();
	}

	public bool allowCloudDownload {
		get { return boolForKey("allowCloudDownload"); }
	}

	public Vector2 inlineImageNativeSize {
		get { return vector2FromString(stringForKey("inlineImageNativeSize")); }
	}

	public void resetBookConfig() {
		gameConfig.Clear();
		bookConfig.Clear();
		tempConfig.Clear();
		configDidUpdate();
	}

	public void addGameConfigEntries(Hashtable entries) {
		addEntries(gameConfig, entries);
	}

	public void addBookConfigEntries(Hashtable entries) {
		addEntries(bookConfig, entries);
	}

	public void addTempConfigEntries(Hashtable entries) {
		addEntries(tempConfig, entries);
	}

	public void resetTempConfig() {
		tempConfig.Clear();
		configDidUpdate();
	}

	/// <summary>
	/// Null entries change nothing and post no notification; otherwise each call merges all layers
	/// again.
	/// </summary>
	void addEntries(Hashtable layer, Hashtable entries) {
		if (entries == null) {
			return;
		}
		foreach (DictionaryEntry entry in entries) {
			layer[entry.Key] = entry.Value;
		}
		configDidUpdate();
	}

	void configDidUpdate() {
		mergeLayers();
		if (BBNotificationServer.instance != null) {
			BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		}
	}

	void mergeLayers() {
		// Layers apply in order game, book, temp, so a later one wins: base x=1, book x=2, temp
		// x=3 gives x=3. A new table replaces configuration, so a reference held to the old one
		// keeps the old values.
		Hashtable merged = new Hashtable(baseConfig);
		foreach (Hashtable layer in new Hashtable[] { gameConfig, bookConfig, tempConfig }) {
			foreach (DictionaryEntry entry in layer) {
				merged[entry.Key] = entry.Value;
			}
		}
		configuration = merged;
	}

	/// <summary>
	/// Null for a missing key.
	/// </summary>
	public string stringForKey(string key) {
		return configuration[key] as string;
	}

	public int intForKey(string key) {
		return BBSystemHelper.intFromHashObject(configuration[key]);
	}

	public float floatForKey(string key) {
		return BBSystemHelper.floatFromHashObject(configuration[key]);
	}

	public bool boolForKey(string key) {
		return BBSystemHelper.boolFromHashObject(configuration[key]);
	}

	public ArrayList arrayListForKey(string key) {
		return configuration[key] as ArrayList;
	}

	/// <summary>
	/// Reads "{w, h}"; null gives Vector2.zero.
	/// </summary>
	public static Vector2 vector2FromString(string str) {
		if (str == null) {
			return Vector2.zero;
		}
		// "{320, 480}" becomes "320" and " 480"; float.Parse allows the leading space and, with
		// the invariant culture, a '.' decimal point, giving (320, 480).
		string[] parts = str.Trim().Trim('{', '}').Split(',');
		return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// A filter tag with a value hides what follows unless that config flag is true; one without a
	/// value ends the filter.
	/// </summary>
	public static bool checkFilter(Hashtable filterTag) {
		string flag = filterTag["value"] as string;
		if (string.IsNullOrEmpty(flag)) {
			return false;
		}
		// True means hide: a tag naming "showExtras" hides its content unless that key reads as
		// true.
		return !instance.boolForKey(flag);
	}

	public static void openReviewLink() {
		openLinkForKey("reviewLink");
	}

	public static void openMoreBooksLink() {
		openLinkForKey("moreBooksLink");
	}

	static void openLinkForKey(string key) {
		string url = instance.stringForKey(key);
		// A missing key opens nothing.
		if (url != null) {
			Application.OpenURL(url);
		}
	}
}
