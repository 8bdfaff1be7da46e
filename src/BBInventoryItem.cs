/*
 * Holds one inventory entry with its quantity, capacity, combat values and bonus values, and
 * converts it to and from a Hashtable archive whose keys match the field names. Items come either
 * from an archive or from the ID-based constructor, which fills in defaults. deepCopy goes through
 * that constructor and then overwrites the copied fields. preBonusQuantity keeps the quantity to
 * fall back to when bonuses are removed. The description methods turn the fields into display
 * text, partly through configured templates, and updateWithBook refreshes stat, combat and bonus
 * values from the book's record for the gameID.
 */
using UnityEngine;
using System;
using System.Collections;

public class BBInventoryItem {
  public string gameID;
  public int quantity;
  public string type;
  public string name;
  public int slots;
  public int pickupOrder;
  
  public string statID;
  public int statValue;
  
  public bool equipped;
  
  public string bonusID;
  public int bonusValue;
  
  public int attackValue;
  public int defendValue;
  
  public int preBonusQuantity;
  public int damageModifier;
  
  public int diceValue;
  public int baseValue;
  
  /// <summary>
  /// Restores an item written by archiveRepresentation. equipped is not part of the archive and
  /// stays false, and no defaults are applied to a missing type or name.
  /// </summary>
  public BBInventoryItem(System.Collections.Hashtable archive)
  {
	quantity = BBSystemHelper.intFromHashObject(archive["quantity"]);
	statValue = BBSystemHelper.intFromHashObject(archive["statValue"]);
	bonusValue = BBSystemHelper.intFromHashObject(archive["bonusValue"]);
	slots = BBSystemHelper.intFromHashObject(archive["slots"]);
	damageModifier = BBSystemHelper.intFromHashObject(archive["damageModifier"]);
		
	diceValue =  BBSystemHelper.intFromHashObject(archive["diceValue"]);
	baseValue = BBSystemHelper.intFromHashObject(archive["baseValue"]);
			
	attackValue = BBSystemHelper.intFromHashObject(archive["attackValue"]);
	defendValue = BBSystemHelper.intFromHashObject(archive["defendValue"]);
		
	pickupOrder = BBSystemHelper.intFromHashObject(archive["pickupOrder"]);
	preBonusQuantity = BBSystemHelper.intFromHashObject(archive["preBonusQuantity"]);
		
	gameID = archive["gameID"] as string;
	type = archive["type"] as string;
	name = archive["name"] as string;
	
	if (archive["statID"] != null)
		statID = archive["statID"] as string;
	if (archive["bonusID"] != null)
		bonusID = archive["bonusID"] as string;
	}
  
  /// <summary>
  /// Shorthand for a single item with no slots.
  /// </summary>
  public BBInventoryItem(string anID, string aType, string aName) : this(anID, aType, aName, 1, 0) {  }
  
  /// <summary>
  /// A null type becomes "hidden" and a null name falls back to gameID. Attack and defend start at
  /// 1, unlike the other numbers, which start at 0.
  /// </summary>
  public BBInventoryItem(string anID, string aType, string aName, int qty, int newSlots)
  {
	gameID = anID;
	
	type = aType;
	if (type == null)
		type = "hidden";
		
	name = aName;
	if (name == null)
		name = gameID;
		
	quantity = qty;
	// The starting quantity is also the value that setNoBonus returns to.
	preBonusQuantity = qty;
	slots = newSlots;
	
	statID = null;
	statValue = 0;
		
	bonusID = null;
	bonusValue = 0;
	damageModifier = 0;
	
	equipped = false;
	
	attackValue = 1;
	defendValue = 1;
	
	baseValue = 0;
	diceValue = 0;
	pickupOrder = 0;
  }
  
  
  /// <summary>
  /// statID and bonusID are written only when set, and the archive constructor leaves them null
  /// when the keys are missing, so a round trip keeps them null.
  /// </summary>
  public Hashtable archiveRepresentation()
  {
	Hashtable result = new Hashtable();
	result["quantity"]  = quantity;
	result["statValue"] = statValue;
	result["bonusValue"] = bonusValue;
	result["slots"] = slots;
	result["diceValue"] = diceValue;
	result["baseValue"] = baseValue;
	result["attackValue"] = attackValue;
	result["defendValue"] = defendValue;
	result["pickupOrder"] = pickupOrder;
	result["preBonusQuantity"] = preBonusQuantity;
	result["damageModifier"] = damageModifier;
	result["gameID"] = gameID;
	result["type"] = type;
	result["name"] = name;
	  
		if (statID != null)
		 result["statID"] = statID;
		if (bonusID != null )
		 result["bonusID"] = bonusID;
		
	return result;
  }
  
  
  /// <summary>
  /// The constructor sets preBonusQuantity to the current quantity, so the initializer copies it
  /// again to keep a different pre-bonus value. equipped is not copied, so the copy starts
  /// unequipped.
  /// </summary>
  public BBInventoryItem deepCopy()
  {
	BBInventoryItem newItem = 
	  new BBInventoryItem(gameID, type, name, quantity, slots) {
			statValue = statValue, bonusValue = bonusValue, 
			attackValue = attackValue, defendValue = defendValue,
			diceValue = diceValue, baseValue = baseValue,
			pickupOrder = pickupOrder, preBonusQuantity = preBonusQuantity,
			damageModifier = damageModifier,
			statID = statID, bonusID = bonusID};
	
	return newItem;
  }
  
  public void setNoBonus()
  {
		quantity = preBonusQuantity;
  }
  
    /// <summary>
    /// Setting both values makes the new amount stick: after resetQuantity(5), a later setNoBonus
    /// keeps 5 instead of going back to an older pre-bonus value.
    /// </summary>
    public void resetQuantity(int aQuantity)
  {
		quantity = aQuantity;
		preBonusQuantity = aQuantity;
  }
  
  
  /// <summary>
  /// With statValue 0 the plain inventory text is used. Otherwise statValue counts d6 dice, so
  /// statValue 2 with damageModifier -1 gives "Sword 2d6-1".
  /// </summary>
  public string damageDescription()
  {
	if (statValue == 0)
		return inventoryDescription();
	
	string result = name + " " + statValue + "d6";
	// A negative modifier already prints its own minus sign, so only a positive one needs "+";
	// zero adds nothing.
	if (damageModifier > 0)
		result += "+" + damageModifier;
	else if (damageModifier < 0)
		result += damageModifier;
	
	return result;
	
  }
  
  public string inventoryDescription()
  {
	
	if (type == "name")
	{	
		return "Name:" + name;
	}
	
	if (type == "proxy")
	{
		return name + " VIT:" + quantity;
	}
	
	if (type == "damage")
	{
	  	// The template comes from the config key "inventoryDisplay_damage". diceValue 2 and
	  	// baseValue -1 fill <dice> with "2D6" and <base> with "-1".
	  	string descriptionFormat = BBConfigManager.instance.stringForKey("inventoryDisplay_" + type );
		string result = descriptionFormat.Replace("<name>", name);
		
		if (diceValue > 0)
		{
			string diceInsert = string.Empty + diceValue + "D6";
			result = result.Replace("<dice>",diceInsert);
		}
		if (baseValue > 0)
		{
			string baseInsert = "+" + baseValue;
			result = result.Replace("<base>",baseInsert);
		}
		
		if (baseValue < 0)
		{
			string baseInsert = string.Empty + baseValue;
			result = result.Replace("<base>",baseInsert);
		
		}
		
		
	  return result;
	
	}
	
	
	// Items with capacity show quantity over slots, for example "Backpack:3/8".
	if (slots > 0)
		return name + ":" + quantity + "/" + slots;

	if (quantity > 1 && slots > 0)
		return name + ":" + quantity + "/" + slots;
	// Only reached when slots is not positive; a quantity of 1 or less prints just the name.
	if (quantity > 1 && slots == 0 )
		return name + " x" + quantity;
	
	return name;
  }
	
	
  
  /// <summary>
  /// Section and roll items are skipped, and an item whose gameID is not in the book is left
  /// unchanged.
  /// </summary>
  public void updateWithBook(BBBook theBook)
  {
	if (type == "section")
		return;
	if (type == "roll")
		return;
	
	Hashtable bookItem = theBook.gameObjectWithID(gameID);
	if (bookItem == null)
	  {
		return;
	  }
	
		if (bookItem["statID"] != null)
		{
			statID = bookItem["statID"] as string;
			// Values are concatenated to strings before int.Parse, so numbers of any boxed type
			// parse. A record with statID must also carry statValue, or parsing the empty string
			// throws FormatException.
			statValue = int.Parse(string.Empty + bookItem["statValue"]);
		}

		if (bookItem["attackValue"] != null)
		{
			attackValue = int.Parse(string.Empty + bookItem["attackValue"]);
		}
		if (bookItem["defendValue"] != null)
			defendValue = int.Parse(string.Empty + bookItem["defendValue"]);
		if (bookItem["bonusID"] != null)
		{
			bonusID = bookItem["bonusID"] as string;
			bonusValue = int.Parse(string.Empty + bookItem["bonusValue"]);
		}
	}
  
}
