/*
 * Roll link whose dice total changes a stat. After a roll it plays a sound, records the roll
 * through pickupLinkItem, and scales the total by base and multiplier. It stores the absolute
 * value in totalRoll and adds the scaled total to the modID item, creating the item when missing.
 * The popup text then shows totalRoll and the stat's resulting quantity.
 */
using System.Collections;
using UnityEngine;

public class BBModRollLink : BBRollLink
{
	public int baseValue;
	public string modID;
	public int multiplier;
	
	private int oldStatQuantity;
	private int newStatQuantity;
	
	public BBModRollLink(System.Collections.Hashtable aRecord) : base(aRecord)
	{
		// Without a multiplier in the record the value stays 0, so the scaled change is 0.
		if (record["multiplier"] != null)
			multiplier = BBSystemHelper.intFromHashObject(record["multiplier"]);
				
		if (record["base"] != null)
			baseValue = BBSystemHelper.intFromHashObject(record["base"]);
		
		if (record["modID"] != null)
			modID = record["modID"] as string;
	}
	
	public override void rollDidCompleteWithTotal(int diceResultsTotal)
	{
		string modSoundKey = BBConfigManager.instance.stringForKey("mod roll sound");
		// The sound is requested by its config key name, and only when that key has a value and a
		// SoundFX object exists.
		if (modSoundKey != null)
		{
			GameObject soundFX = GameObject.Find("SoundFX");
			if (soundFX != null)
			soundFX.SendMessage("playSoundWithKey", "mod roll sound", SendMessageOptions.DontRequireReceiver);
		}
		pickupLinkItem(diceResultsTotal);
		// The total is raised to at least diceCount before scaling. With diceCount 2, a roll of 7,
		// base 1 and multiplier -1, the change is (7+1)*-1 = -8 and totalRoll is 8.
		if (diceResultsTotal < diceCount)
			diceResultsTotal = diceCount;
			
		diceResultsTotal += baseValue;
		diceResultsTotal *= multiplier;
			
		totalRoll = Mathf.Abs(diceResultsTotal);
		
		BBInventoryItem modStat = BBGameController.instance.character.inventoryItem(modID);
		
		if (modStat == null)
		{
			BBGameController.instance.character.pickupItemWithID(modID, diceResultsTotal, 0);
			return;
		}
		
		oldStatQuantity = modStat.quantity;
		newStatQuantity = oldStatQuantity + diceResultsTotal;
		
		// The stored quantity does not drop below zero: 5 plus -8 is stored as 0. An item created
		// above receives the unclamped total.
		if (newStatQuantity < 0)
		  newStatQuantity = 0;
		
		modStat.resetQuantity(newStatQuantity);
	}
	
	public override string simpleRollPopupContent()
	{
		string popupContent = BBConfigManager.instance.stringForKey("roll final");
		string rollTotal = string.Empty + totalRoll;
		popupContent = popupContent.Replace("<insert>", rollTotal);
		
		BBInventoryItem modifiedStat = BBGameController.instance.character.inventoryItem(modID);
		// Shows the stat's quantity as it is after the change.
		int modQuantity = modifiedStat.quantity;
		popupContent = popupContent.Replace("<quantity>",string.Empty + modQuantity);
		
		return popupContent;
	}
	
	public override string simpleRollPopupOkButton()
	{
		return BBConfigManager.instance.stringForKey("roll finish");
	}
}
