/*
 * Shows the current character's inventory items of the given types as newline-separated text in a
 * label, first 0.2 seconds after Start. updateDisplay deactivates the object unless
 * showInTwoColumn matches the orientation controller's layout. It then takes either every item or
 * the category-filtered list, both sorted by pickup order, and joins each item's
 * inventoryDescription. When nothing is left to show, handleEmpty either shows a configured
 * message or hides the object.
 */
using UnityEngine;
using System.Collections;

public class BBInventoryCategory : MonoBehaviour
{
	public string[] categories;
	public bool    showsWhenEmpty;
	public UILabel listLabel;
	public bool	   showHiddenItems = false;
	public bool showInTwoColumn = true;
	void Start ()
	{
		// Only direct children are searched, and the first UILabel found is used.
		if (listLabel == null)
		 listLabel = labelInHierarchy(transform);
		 
		Invoke("updateDisplay", 0.2f);
	}
	
	public UILabel labelInHierarchy(Transform parentTransform)
	{
		foreach (Transform childTransform in parentTransform)
		{
			UILabel childLabel = childTransform.gameObject.GetComponent<UILabel>();
			if (childLabel != null)
			 return childLabel;
		}
		return null;
	}
	
	public virtual void updateDisplay()
	{

		
		// An instance stays visible only when showInTwoColumn equals doubleColumn; otherwise it
		// deactivates itself and builds nothing.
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

	
		// TRIM THE DISPLAY OF USABLE ITEMS
		
		ArrayList items;
		if (showHiddenItems)
		{
			items = BBInventorySorter.specialItems(BBGameController.instance.character);

		}
		else
		{
			items = BBInventorySorter.filteredList(BBGameController.instance.character, categories);
		}
	
		if (items.Count == 0)
		{
			// hide me
			handleEmpty();
			return;
		}
		
		// if we have items, show me
		gameObject.SetActive(true);
		
		//build content
		string content = string.Empty;
		bool firstPass = true;
		foreach (BBInventoryItem item in items)
		{
		// Entries with neither slots nor quantity are skipped, so a list made only of such items
		// still counts as empty below.
		if ( (item.slots == 0) && (item.quantity == 0) )
		{
			continue; 
		}
		
		if (!firstPass)
		  content += "\n";
		
		if (firstPass)
		 firstPass = false;
		
		 content +=  item.inventoryDescription();
		}
		if (content.Length == 0)
		{
		handleEmpty();
		return;
		}
		// set me
		setLabelContent(content);
	}
	
	public void setLabelContent(string content)
	{
		listLabel.text = content;
		listLabel.MarkAsChanged();
	}
	
	public void handleEmpty()
	{
		if (showsWhenEmpty)
		{
			// With categories[0] of "weapon" the key is "inventory no weapon"; the first category
			// is used even when showHiddenItems is set.
			string key = "inventory no " + categories[0];
			setLabelContent(BBConfigManager.instance.stringForKey(key));
			return;
		}
		gameObject.SetActive(false);
	}
}
