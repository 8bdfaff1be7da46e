/*
 * Combat roll link: reads a zombie count and enemy IDs from its record and reports itself as a
 * COMBAT link that is never a simple roll. The fight outcome is recorded by adding two roll-type
 * items to the current character.
 */
using System.Collections;
using UnityEngine;

public class BBCombatLink : BBRollLink{
  public int zombieCount;
  public ArrayList enemies = new ArrayList();
  public BBCombatLink(System.Collections.Hashtable aRecord ) : base( aRecord )
  {
    if (aRecord["zombieCount"] != null)
		zombieCount = BBSystemHelper.intFromHashObject(aRecord["zombieCount"]);
	
	// The enemyID value must be an ArrayList; any other value becomes null through the cast, and
	// AddRange then throws.
	if (aRecord["enemyID"] != null)
		enemies.AddRange(aRecord["enemyID"] as ArrayList);

  }
  public override bool isSimpleRoll()
  {
	return false;
  }
  
   public override BBLinkType activeLinkType()
  {
	  return BBLinkType.COMBAT;
  }
  
  
  public void pickupLinkItem(bool didWin)
  {
	if (didWin == true)
	{
	pickupLinkItem("WIN");
	return;
	}
	
	pickupLinkItem("LOSE");
  }
  public void pickupLinkItem(string suffix)
  {
	BBInventoryItem item = new BBInventoryItem(gameID, "roll", gameID, 1, 0);
	
	BBGameController.instance.character.pickupItem(item);
	
	// For gameID "fight" and suffix "WIN", this adds "fight" and "fightWIN"; both have type
	// "roll", which filteredList leaves out.
	BBInventoryItem winItem = new BBInventoryItem(gameID + suffix, "roll", gameID + suffix, 1, 0);
	BBGameController.instance.character.pickupItem(winItem);
  }
 }
