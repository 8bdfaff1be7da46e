/*
 * Owns every achievement and the table of collected counts. It loads both once through guarded
 * loaders, and items load before achievements, so achievements already gained are recognised while
 * they are built. The table holds item counts keyed by gameID and gained markers keyed "ACH"+id.
 * It is saved as JSON to the documents directory after each gain and on the
 * "BBGameSaveNotification" notification. Pickups and image unlocks add counts, then walk the item
 * achievements and gain any whose rule now passes. A restore from a comma-separated list in
 * PlayerPrefs gains achievements silently, spread over frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBAchievementController : MonoBehaviour {
    /// <summary>
    /// Together with didLoadItems, this lets both the instance getter and Start call the loaders
    /// without loading twice.
    /// </summary>
    bool didLoad = false;
    bool didLoadItems = false;
    static BBAchievementController sharedInstance = null;

    public BBBook theBook;

    List<BBAchievement> itemAchievements = new List<BBAchievement>();
    List<BBAchievement> imageAchievements = new List<BBAchievement>();
    /// <summary>
    /// Values are boxed ints; the getters cast with (int), so anything stored here has to stay int.
    /// </summary>
    Hashtable allItemsCollected = new Hashtable();

    public string gameCenterPrefix = "HOH_";

    /// <summary>
    /// This scales the sprite when displaying in the wall. because the size of the
    /// thumb is not the same as the one set in the book. 
    /// keep in mind - we load this big and then shrink it.
    /// </summary>
    public float achievementSpriteScaleFactor = 0.5f;

    /// <summary>
    /// Finds the scene's controller on first access and loads its data right away, so callers that
    /// run before Start still see achievements and counts.
    /// </summary>
    public static BBAchievementController instance {
        get {
            if(sharedInstance == null) {
                sharedInstance = FindObjectOfType(typeof(BBAchievementController)) as BBAchievementController;
                if(sharedInstance == null) {
                    Debug.Log("Could not locate a BBAchievementController object. You have to have exactly one BBAchievementController in the scene.");
                    return null;
                }
                // Items load before achievements, because loadAchievements asks
                // hasGainedAchievement, which reads the item table.
                sharedInstance.loadItems();
                sharedInstance.loadAchievements();
            }
            return sharedInstance;
        }
    }
    public void Start() 
    {
        loadItems();
        loadAchievements();
        BBNotificationServer.instance.addObserver(gameObject, "BBGameSaveNotification");
    }
    void OnLevelWasLoaded(int level) 
    {
        if(level != 1)
            return;
        startGamecenter();
    }
    public void startGamecenter() 
    {
    }

    public void initialCheckForAchievements() 
    {
        // A null character means the classic-win achievement cannot pass here when it shows a
        // popup (see gainAchievement).
        checkItemAchievements(null);
    }

    public void loadAchievements() 
    {
        if(didLoad)
            return;
        didLoad = true;
        // Without a book assigned in the scene, the book name comes from the config key
        // "gamebookPrefix".
        if(theBook == null) {
            string bookPath = BBConfigManager.instance.stringForKey("gamebookPrefix");
            theBook = BBGameController.bookWithName(bookPath);
        }
        ArrayList allAchievements = theBook.gameObjectsOfType("achievement");
        foreach(Hashtable record in allAchievements) {
            BBAchievement achieve = new BBAchievement(record);
            itemAchievements.Add(achieve);
            if(hasGainedAchievement(achieve)) {
                submitToGameCenter(achieve);
            }
        }
        ArrayList allImageAchievements = theBook.gameObjectsOfType("imageAchievement");
        foreach(Hashtable record in allImageAchievements) {
            BBAchievement achieve = new BBAchievement(record);
            imageAchievements.Add(achieve);
            if(hasGainedAchievement(achieve)) {
                submitToGameCenter(achieve);
            }
        }
    }
    public void submitToGameCenter(BBAchievement newAchievement) 
    {
    }
    public void loadGameCenterProgress() 
    {
        StartCoroutine(loadProgress());
    }
    /// <summary>
    /// Each token goes through achievementWithGameCenterID, and a matching achievement is gained
    /// without a popup. After every fifth gain the coroutine yields a frame; with 12 tokens it
    /// yields after the 5th and the 10th.
    /// </summary>
    IEnumerator loadProgress() 
    {
        string bigList = PlayerPrefs.GetString("BBGameCenterAchievementsGained");
        // A stored string shorter than two characters is treated as no data.
        if(bigList == null || bigList.Length < 2)
            yield break;
        string[] tokens = bigList.Split(","[0]);
        int count = 0;
        foreach(string token in tokens) {
            BBAchievement achieve = achievementWithGameCenterID(token);
            if(achieve == null) {
                Debug.Log("BAD GCID: " + token);
                continue;
            }
            gainAchievement(achieve, false, null);
            count++;
            if(count == 5) {
                count = 0;
                yield return null;
            }
        }
    }

    public void didPickup(BBInventoryItem pickupItem, BBCharacter character) 
    {
        incrementItem(pickupItem.gameID, pickupItem.quantity);
        checkItemAchievements(character);
    }
    /// <summary>
    /// A new key starts at the given quantity; an existing one adds to its count, so two pickups of
    /// 3 give 6.
    /// </summary>
    public void incrementItem(string gameID, int quantity) 
    {
        if(allItemsCollected.ContainsKey(gameID) == false) {
            allItemsCollected[gameID] = quantity;
            return;
        }
        int count = (int)allItemsCollected[gameID];
        count += quantity;
        allItemsCollected[gameID] = count;
    }

    public void saveItems() 
    {
        BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(allItemsCollected), filepath());
    }
    public void loadItems() 
    {
        if(didLoadItems)
            return;
        didLoadItems = true;
        // With no save file, the text is null and the table stays empty.
        string allText = BBSystemHelper.stringWithContentsOfFile(filepath());
        if(allText == null)
            return;
        Hashtable save = (Hashtable)BBJSONParser.JsonDecode(allText);
        foreach(string aKey in save.Keys) {
            // Values are read through intFromHashObject, so the (int) casts elsewhere get ints
            // back.
            allItemsCollected[aKey] = BBSystemHelper.intFromHashObject(save[aKey]);
        }
    }

    /// <summary>
    /// Orders by ascending achievementID; records without a gameCenterID (-1) sort first.
    /// </summary>
    static int compareAchievementIDs(BBAchievement a, BBAchievement b) 
    {
        if(a.achievementID > b.achievementID) {
            return 1;
        } else if(a.achievementID < b.achievementID) {
            return -1;
        } else {
            return 0;
        }
    }

    public List<BBAchievement> imageAchievementList() 
    {
        // Sorts the live list in place and returns it, not a copy.
        imageAchievements.Sort(compareAchievementIDs);
        return imageAchievements;
    }

    public List<BBAchievement> itemAchievementList() 
    {
        // With autoSort on, the live list comes back sorted by achievementID. Otherwise the order
        // comes from the comma-separated "achievementOrder" config string. Tokens that match no
        // achievement are skipped, achievements missing from the string are left out, and a
        // repeated token appears twice.
        if(BBConfigManager.instance.boolForKey("autoSortAchievements")) {
            itemAchievements.Sort(compareAchievementIDs);
            return itemAchievements;
        }
        List<BBAchievement> sortedAchieves = new List<BBAchievement>();
        string rawOrder = BBConfigManager.instance.stringForKey("achievementOrder");
        string[] orderTokens = rawOrder.Split(","[0]);
        foreach(string aToken in orderTokens) {
            BBAchievement found = achievementWithGameID(aToken);
            if(found != null)
                sortedAchieves.Add(found);
        }
        return sortedAchieves;
    }

    public string filepath() 
    {
        string baseName = "allItemsWithCounts";
        string dirPath = BBSystemHelper.documentsDirectory();
        return dirPath + baseName;
    }
    public void checkItemAchievements(BBCharacter character) 
    {
        // This is a single pass. A gain raises its gameID count, which a later achievement in the
        // list can still see in the same pass, but an earlier one only on the next call.
        foreach(BBAchievement achieve in itemAchievements) {
            if(achieve.didGainAchievement(allItemsCollected)) {
                gainAchievement(achieve, true, character);
            }
        }
    }
    public void gainAchievement(BBAchievement achievementToGain, bool doShowPopup, BBCharacter character) 
    {
        // The repeat check reads the "ACH" marker, not the gameID count.
        if(hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievementToGain))) {
            //do not re-post achievements
            return;
        }
        // The classic win counts only for a character carrying DifficultyLevelClassic; a silent
        // gain without a character (a restore of gained achievements) keeps it.
        if(achievementToGain.gameID == BBConfigManager.instance.stringForKey("classicWinAchievementGameID")) {
            if(character == null && doShowPopup)
                return;
            if(character != null && character.inventoryItemQuantity("DifficultyLevelClassic") == 0)
                return;
        }
        // Both keys are raised: the "ACH" marker blocks later repeats, and the gameID count feeds
        // hasGainedAchievement(gameID) and other achievements that require it.
        incrementItem(BBAchievement.idKeyWithAchievement(achievementToGain), 1);
        incrementItem(achievementToGain.gameID, 1);

        if(doShowPopup) {
            BBAchievementPopup.popupWithAchievement(achievementToGain.gameID);
        }
        submitToGameCenter(achievementToGain);
        // Each gain saves the whole table to disk at once.
        BBGameSaveNotification();
    }
    public void gainAchievementWithImage(string imageName) 
    {
        // Only the first achievement whose required image matches is gained. The item achievements
        // are checked whether or not one matched.
        foreach(BBAchievement anAchievement in imageAchievements) {
            if(anAchievement.imageRequired == imageName) {
                gainAchievement(anAchievement, false, null);
                checkItemAchievements(null);
                return;
            }
        }
        checkItemAchievements(null);
    }
    public int itemCount(string gameID) 
    {
        if(allItemsCollected.ContainsKey(gameID) == false) {
            return 0;
        }
        int count = (int)allItemsCollected[gameID];
        return count;
    }
    public void gainImageAchievementWithID(string imageID) 
    {
        foreach(BBAchievement anAchievement in imageAchievements) {
            if(anAchievement.gameID == imageID) {
                gainAchievement(anAchievement, false, null);
                checkItemAchievements(null);
                return;
            }
        }
        checkItemAchievements(null);
    }
    public void BBGameSaveNotification() 
    {
        saveItems();
    }
    public bool hasGainedAchievement(BBAchievement achievement) 
    {
        return hasGainedAchievement(BBAchievement.idKeyWithAchievement(achievement));
    }
    /// <summary>
    /// True only for a stored count above zero; a missing key or a zero count gives false.
    /// </summary>
    public bool hasGainedAchievement(string gameID) 
    {
        if(allItemsCollected.ContainsKey(gameID) == false)
            return false;
        int count = (int)allItemsCollected[gameID];
        if(count > 0)
            return true;
        return false;
    }
    public void gainAchievementWithID(string achievementID, bool doShowPopup) 
    {
        // Searches only the item achievements, so an image achievement's gameID finds nothing
        // here.
        foreach(BBAchievement anAchievement in itemAchievements) {
            if(anAchievement.gameID == achievementID) {
                gainAchievement(anAchievement, doShowPopup, null);
                return;
            }
        }
    }
    /// <summary>
    /// Item achievements are searched before image achievements; the first gameID match is
    /// returned.
    /// </summary>
    public BBAchievement achievementWithGameID(string gameID) 
    {
        foreach(BBAchievement anAchievement in itemAchievements) {
            if(anAchievement.gameID == gameID) {
                return anAchievement;
            }
        }
        foreach(BBAchievement anAchievement in imageAchievements) {
            if(anAchievement.gameID == gameID)
                return anAchievement;
        }

        return null;
    }
    public BBAchievement achievementWithGameCenterID(string gameCenterID) 
    {
        // Removes the prefix wherever it occurs, so "HOH_12" gives 12. Text that is not a whole
        // integer logs and returns null.
        string intPart = gameCenterID.Replace(gameCenterPrefix, string.Empty);
        int legacyID;
        bool success = int.TryParse(intPart, out legacyID);
        if(success == false) {
            Debug.Log("parse failed");
            return null;
        }
        foreach(BBAchievement aRecord in itemAchievements) {
            if(aRecord.achievementID == legacyID) {
                return aRecord;
            }
        }
        foreach(BBAchievement aRecord in imageAchievements) {
            if(aRecord.achievementID == legacyID)
                return aRecord;
        }
        return null;
    }
}
