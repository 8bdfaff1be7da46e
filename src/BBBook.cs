/*
 * Loads a book's JSON data, either from an exported copy in the documents directory or from a
 * bundled resource, and serves its items, sections, image sizes and config from it. The
 * constructor must parse before updating config, because updateConfig reads engineConfigTable and
 * itemHash, which parseMeta fills. Items are indexed by gameID, and sections are built lazily from
 * the "section_N" token lists in masterTable and then cached. saveBookToPersistentStorage writes
 * masterTable to the same path that bookFileRawContents checks first, so a saved copy is read on
 * later loads instead of the bundled one.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class BBBook {

	public string	bookName;
	public Hashtable sectionMap;
	
	public ArrayList allItems = new ArrayList();
	
	/// <summary>
	/// Keyed by "section" plus the ID, so section 7 is stored under "section7".
	/// </summary>
	private Hashtable sectionCache = new Hashtable();
	/// <summary>
	/// Maps each gameID string to its meta Hashtable; a later meta object with the same gameID
	/// replaces the earlier one.
	/// </summary>
	private Hashtable itemHash = new Hashtable ();

	public Hashtable imageMeta;
	
	public Hashtable masterTable;
	
	private Hashtable engineConfigTable;
	private Hashtable editorMetaTable;

	public BBBook(string theBookName) {
		bookName = theBookName;
		parseMeta();
		updateConfig();
	}
	
	public void updateConfig() {
		// Config is rebuilt from scratch: first the engine config, then every gameLevelConfig
		// item, then every bookLevelConfig item, in that order.
		BBConfigManager.instance.resetBookConfig();
		
		if (engineConfigTable != null) {
			BBConfigManager.instance.addGameConfigEntries(engineConfigTable);
		}
			
		// gameObjectsOfType walks Hashtable values, so items of the same type come back in no
		// fixed order.
		ArrayList items = gameObjectsOfType("gameLevelConfig");
		foreach (Hashtable item in items) {
			Hashtable contents = item["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries(contents);
		}
		
		items = gameObjectsOfType("bookLevelConfig");
		foreach (Hashtable item in items) {
			Hashtable contents = item["value"] as Hashtable;
			BBConfigManager.instance.addBookConfigEntries(contents);
		}
	}
	
	public ArrayList gameObjectsOfType(string type) {
		ArrayList gameObjects = new ArrayList();
		
		foreach(Hashtable gameObject in itemHash.Values) {
			// A missing or non-string "type" becomes null and never equals a non-null type.
			if (gameObject["type"] as string == type) {
				gameObjects.Add(gameObject);
			}
		}
		
		return gameObjects;
	}
	
	public ArrayList allGameIDs() {
		ArrayList gameIDs = new ArrayList();
		
		foreach(Hashtable gameObject in itemHash.Values) {
			gameIDs.Add(gameObject["gameID"]);
		}
		
		// Sorted with the default comparer, so the result order is stable even though itemHash's
		// order is not.
		gameIDs.Sort();
		
		return gameIDs;
	}
	
	public void preloadAllSections() {
		foreach (string key in sectionMap.Keys) {
			// Every sectionMap key must parse as an integer, or int.Parse throws.
			cacheSectionWithID(int.Parse(key));
		}
	}
	
	public void saveBookToPersistentStorage() {
		string directory = BBSystemHelper.documentsDirectory();
		// For a book named "Tale" this gives "<documents>/Tale_external.txt".
		string exportFilePath = directory + "/" + bookName + "_external.txt";
		Debug.Log("saving book to persistent storage: " + exportFilePath);

		BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(masterTable), exportFilePath);
		
	}
	
	public string bookFileRawContents() {
		string directory = BBSystemHelper.documentsDirectory();
		string importFilePath = directory + "/" + bookName + "_external.txt";
		// An exported copy takes precedence over the bundled resource.
		if (File.Exists(importFilePath)) {
			Debug.Log("loading book from: " + importFilePath);
			return BBSystemHelper.stringWithContentsOfFile(importFilePath);
		} 
					
		Debug.Log("loading book from: GAML/" + bookName);
		// Resources.Load takes the path without its file extension.
		TextAsset bookResource = Resources.Load("GAML/" + bookName) as TextAsset; // book.txt
		if (bookResource == null) {
			return null;
		}
		
		return bookResource.text;
	}
	
	public void parseMeta () {
		string bookFileContents = bookFileRawContents();
		
		
		// STEP 2. PARSE
		if (bookFileContents == null) {
			// Returning here leaves masterTable, sectionMap and imageMeta null and itemHash empty.
			Debug.Log("CANNOT FIND META BOOK FILE, (I have looked everywhere for it!)");
			return;
		}
		
		masterTable = (Hashtable) BBJSONParser.JsonDecode(bookFileContents);
		sectionMap = masterTable["map"] as Hashtable;
		ArrayList meta = masterTable["meta"] as ArrayList;
		
		foreach(Hashtable metaObj in meta) {
			if ((metaObj["gameID"]) == null) {
				continue;	
			}
			
			// Meta objects without a gameID were skipped above, so each key here is the item's own
			// gameID.
			itemHash[(metaObj["gameID"] as string)] = metaObj;
		}
		
		// Must be set before imagesDirectory is called below, since that method reads it.
		engineConfigTable = masterTable["engineConfig"] as Hashtable;
		editorMetaTable = masterTable["editor"] as Hashtable;
		
		// STEP 3. EXTRACT META INFO	
		string path = imagesDirectory();
		if (path == null) {
			// Reached only when the configured "book images directory" is not a string.
			path = "GAML/" + bookName + "Images/";
		}
		
		// With no configured directory, book "Tale" loads "GAML/TaleImages/imageSizeConfig".
		path = path + "imageSizeConfig";
		TextAsset metaTextAsset = Resources.Load(path) as TextAsset; // safe even if grabbing a bogus path
		if (metaTextAsset == null) {
			return;
		}

		imageMeta = (Hashtable) BBJSONParser.JsonDecode(metaTextAsset.text);
	}
	
	public Vector2 imageSizeForKey(string key) {
		// Stored sizes are strings parsed into a Vector2; unknown keys fall back to the configured
		// native inline size.
		if (imageMeta != null && imageMeta.Contains(key)) {
			string str = imageMeta[key] as string;
			return BBConfigManager.vector2FromString(str);				
		}
		
		return BBConfigManager.instance.inlineImageNativeSize;
	}
	
	public string imagesDirectory() {
		if (engineConfigTable == null) {
			return "GAML/" + bookName + "Images/";
		}
		
		if (engineConfigTable.ContainsKey("book images directory")) { 
			return engineConfigTable["book images directory"] as string;			
		}
		
		return "GAML/" + bookName + "Images/";
			
	}
	
	public string imagesDirectoryLowrez() {
		if (engineConfigTable == null) {
			return "GAML/" + bookName + "ImagesLOW/";
		}
		
		return "GAML/" + bookName + "ImagesLOW/";
	}
	
	public string resourceDirectory() {
		return "GAML/" + bookName + "/";
	}
	
	public Hashtable gameObjectWithID(string theID) {
		if (theID == null) {
			return null;	
		}
		
		// Returns null for an ID with no meta object.
		return itemHash[theID] as Hashtable;
	}
	
	public BBSection sectionWithID(int sectionID) {
		
		// After a miss, cacheSectionWithID always stores a newly constructed section, so the
		// second lookup finds it.
		BBSection sectionInCache = sectionCache["section"+sectionID] as BBSection;
		if (sectionInCache != null) {
			return sectionInCache;
		}
		
		cacheSectionWithID(sectionID);
		return sectionCache["section"+sectionID] as BBSection;
	}
	
	public void cacheSectionWithID(int sectionID) {
		// Overwrites any existing entry, so preloadAllSections rebuilds every section listed in
		// sectionMap.
		BBSection theSection = loadSectionFromDiskWithID(sectionID);
		sectionCache["section"+sectionID] = theSection;
	}
	
	public BBSection loadSectionFromDiskWithID(int sectionID) {
		
		// Despite the name, tokens come from the in-memory masterTable; note the underscore here
		// versus the cache key "section7".
		string sectionstring = "section_" + sectionID;
		
		ArrayList tokens = masterTable[sectionstring] as ArrayList;
		BBSection section = new BBSection(sectionID, tokens, sectionMap);
		return section;
		
	}
	
	public ArrayList sectionTokensWithID(int sectionID) {
		string sectionstring = "section_" + sectionID;
		ArrayList tokens = masterTable[sectionstring] as ArrayList;
		return tokens;
	}


}
