/*
 * Models one achievement read from a book record, and decides from a table of collected counts
 * whether it has been earned. The table's keys are item gameIDs plus "ACH" keys for achievements
 * already gained, and its values must be boxed ints, because the check casts them directly. The
 * static key helpers build those "ACH" keys, and the controller uses the same helpers when it
 * stores a gained achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BBAchievement 
{
    /// <summary>
    /// Stays -1 when the record has no "gameCenterID", so every such record builds the key "ACH-1".
    /// </summary>
    public int achievementID = -1;
    public string wallImage;
    public string description;
    public string gameID;

    /// <summary>
    /// Set only for records of type "imageAchievement"; "file" wins over "image" when both are
    /// present.
    /// </summary>
    public string imageRequired;
    List<string> gameIDsRequired = new List<string>();

    public bool gainedAchievement;
    /// <summary>
    /// Minimum count each required item needs; it defaults to 1 when the record has no "count".
    /// </summary>
    public int count = 1;

    public BBAchievement(Hashtable record) 
    {
        if(record["gameCenterID"] != null)
            achievementID = BBSystemHelper.intFromHashObject(record["gameCenterID"]);
        ArrayList parents = record["required"] as ArrayList;
        if(parents != null) {
            foreach(string parent in parents)
                gameIDsRequired.Add(parent);
        }
        if((record["type"] as string) == "imageAchievement") {
            imageRequired = record["file"] as string;
            if(imageRequired == null && record["image"] != null) {
                imageRequired = record["image"] as string;
            }
        }
        wallImage = record["thumbnail"] as string;
        description = record["name"] as string;
        gainedAchievement = false;

        gameID = record["gameID"] as string;
        if(record.ContainsKey("count")) {
            count = BBSystemHelper.intFromHashObject(record["count"]);
        }
    }

    public void dump() 
    {
        Debug.Log("id:" + achievementID + " desc:" + description + " required:" + imageRequired + " thumb:" + wallImage);
    }

    public string shortName() 
    {
        // Returns the text before the first colon, so "Killer: slay ten" gives "Killer"; a
        // description without a colon comes back whole.
        string[] split = description.Split(":"[0]);
        return split[0];
    }

    public static string idKeyWithAchievement(BBAchievement anAchievement) 
    {
        return "ACH" + anAchievement.achievementID;
    }
    public static string idKeyWithID(int anInt) 
    {
        return "ACH" + anInt;
    }

    /// <summary>
    /// A stored "ACH" key wins at once. Otherwise, with no required list, the presence of gameID is
    /// enough, whatever its count. With a list, every required ID must reach this.count. For
    /// example, with count 3, required ["a","b"] and the set {a:5, b:2}, the result is false.
    /// </summary>
    public bool didGainAchievement(Hashtable allItemSet) 
    {
        string checkID = idKeyWithAchievement(this);
        if(allItemSet.ContainsKey(checkID)) {
            return true;
        }
        //we might have an image achievement, or a chain of items that gives us an achievement
        if(gameIDsRequired.Count == 0) {
            if(allItemSet.ContainsKey(gameID)) {
                return true;
            } else {
                return false;
            }
        }
        foreach(string requiredID in gameIDsRequired) {
            if(allItemSet.ContainsKey(requiredID) == false) {
                return false;
            }
            // This local count shadows the field, so the threshold below has to be read through
            // this.count.
            int count = (int)allItemSet[requiredID];
            if(count < this.count)
                return false;
        }
        return true;
    }
}
