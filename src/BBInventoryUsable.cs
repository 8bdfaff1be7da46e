/*
 * Variant of the category list that shows one button per usable item instead of text. Each refresh
 * destroys the previous buttons, then creates prefab children stacked downward and passes each one
 * its item through setInventoryItem. The list label is shown only for the empty message.
 */
using UnityEngine;
using System.Collections;

public class BBInventoryUsable : BBInventoryCategory
{
	public GameObject buttonPrefab;
	public Vector3 startLocalPosition = Vector3.zero;
	public float height = 45f;
	
	private ArrayList buttons = new ArrayList();
		
	public override void updateDisplay()
	{
		if (BBOrientationController.instance.doubleColumn)
		{
			if (! showInTwoColumn)
			{
				gameObject.SetActive(false);
				return;
			}
		}
		else
		{
			if (showInTwoColumn)
			{
				gameObject.SetActive(false);
				return;
			}
		}

		
		// Old buttons are removed first so that repeated refreshes do not stack duplicates.
		foreach (GameObject button in buttons)
			GameObject.Destroy(button);
		buttons.Clear();
		
	
		
		ArrayList items = BBInventorySorter.filteredList(BBGameController.instance.character, categories);
		
		if (items.Count == 0)
		{
			listLabel.gameObject.SetActive(true);
			handleEmpty();
			return;
		}
		
		// if we have items, add buttons
		gameObject.SetActive(true);
		listLabel.gameObject.SetActive(false);
		
		int filterCount = 0;
		
		//build content des buttons
		Vector3 itemPosition = startLocalPosition;
		foreach (BBInventoryItem item in items)
		{
			
			// Only items with at least one unit get a button; if none remain, the empty handling
			// below runs.
			if (item.quantity < 1)
				continue; 
			
			filterCount++;
			GameObject button = NGUITools.AddChild(gameObject, buttonPrefab);
			buttons.Add(button);
			
			button.transform.parent 	  = transform;
			button.transform.localPosition = itemPosition;
			button.transform.localScale = Vector3.one;
			// Each button sits one height below the previous one: with a start y of 0 and a height
			// of 45, they land at 0, -45 and -90.
			itemPosition.y -= height;
			
			button.SendMessage( "setInventoryItem", item, SendMessageOptions.DontRequireReceiver);
		}
			
		if (filterCount == 0)
		{
			// hide me
			listLabel.gameObject.SetActive(true);
			handleEmpty();
			return;
		}
		
	}
	
}
