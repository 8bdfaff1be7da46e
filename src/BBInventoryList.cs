/*
 * Builds sorted lists of a character's inventory items for display. filteredList keeps items whose
 * type matches one of the requested categories and drops hidden and roll items; specialItems
 * returns every item. Both sort with InventoryItemComparer, which orders items by ascending
 * pickupOrder.
 */
using UnityEngine;
using System.Collections;
using System;

public class BBInventorySorter
{
	private Hashtable sortedItems = new Hashtable();
	protected InventoryItemComparer itemComparer = new InventoryItemComparer();
	
	public static ArrayList filteredList(BBCharacter character, string[] categoryTypes)
	{
		
		ArrayList allItems = new ArrayList();
		allItems.AddRange(character.inventory.Values);
		
		ArrayList filteredItems = new ArrayList();
		foreach (BBInventoryItem item in allItems)
		{
			foreach (string category in categoryTypes)
			{
				// An item is added once for each matching category entry, so a category listed
				// twice yields the item twice.
				if (item.type == "hidden" || item.type == "roll")
					continue;
				
				if (item.type == category)
				{
					filteredItems.Add(item);
				}
			
			}
			
		}
		
		InventoryItemComparer itemComparer = new InventoryItemComparer();
		// ArrayList.Sort is not stable, so items with equal pickupOrder may come out in any order.
		filteredItems.Sort (itemComparer);
		
		return filteredItems;
	}
	
	public static ArrayList specialItems(BBCharacter character)
	{
		ArrayList allItems = new ArrayList();
		allItems.AddRange(character.inventory.Values);
		
		InventoryItemComparer itemComparer = new InventoryItemComparer();
		allItems.Sort(itemComparer);
		
		return allItems;
		
	}
	
	public ArrayList itemsInCategory(string category)
	{
		return sortedItems[category] as ArrayList;
	}
}

public class InventoryItemComparer : IComparer {
  static BBInventoryItem i1;
  static BBInventoryItem i2;
  
  int IComparer.Compare( System.Object a, System.Object b) {
    i1 = (BBInventoryItem) a;
    i2 = (BBInventoryItem) b;
    
    if (i1.pickupOrder > i2.pickupOrder)
      return 1;
	if (i1.pickupOrder < i2.pickupOrder)
	  return -1;
    return 0;
  }
}
