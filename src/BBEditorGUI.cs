/*
 * Draws an IMGUI debug window centred on screen, or only a small "Editor" button while it is
 * closed. The game IDs and the character are cached from the game controller by preloadData, which
 * runs on the first open frame and again whenever the window is reopened. A mode string picks the
 * panel: inventory pickup and drop per ID, a jump to a numbered section, an achievement list, or a
 * searchable sorted list of configuration keys and values. Closing refreshes the character's
 * stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BBEditorGUI : MonoBehaviour
{





	//gui skin was replacing the controls - this one fixes that..
	public GUISkin skin;

	/// <summary>
	/// Shared by the inventory and configuration scroll views, so the scroll position carries over
	/// between those modes.
	/// </summary>
	Vector2 scrollViewVector = Vector2.zero;
	
	public float windowWidth = 800;
	public float windowHeight= 600;
	
	public float labelWidth= 100;
	public float labelHeight= 40;
	public float gutter = 20;
	
	private Rect windowRect;
	
	private Rect navRect;
	
	private Rect editorRect;

	public Vector2 startPoint;
	
	
	
	public bool windowIsOpen=true;
	
	
	private BBCharacter theCharacter;
	ArrayList allGameIDs = new ArrayList();

	string sectionText="1";
	string searchText=string.Empty;
	/// <summary>
	/// Counts the rows the configuration list drew on the last frame, starting at 1 for the header
	/// row; the next frame uses it to size the scroll content while filtering.
	/// </summary>
	int searchRowCount=1;
	
	/// <summary>
	/// Compared by string in OnGUI; "backButton", set by the back-button toggle, matches no panel,
	/// so only the frame is drawn.
	/// </summary>
	public string mode="Inventory";
	// Use this for initialization
	void Start ()
	{
		float windowX = (Screen.width - windowWidth)/2;
		float windowY = (Screen.height - windowHeight)/2;


		windowRect = new Rect(windowX,windowY,windowWidth,windowHeight);
		
	}

	void preloadData()
	{
		//  preload - you really need to call preload first... this is because 
		//we have to wait for the stupid database objects on the gameMap to be 
		//assigned or else.. BOOM seg fault
		//I thought about doing that as a lanuchagain value but it's easier
		//to just do this here.  Move stuff around if you need to..
		
		//only load the sections of the book if the book is available


		//to show just the subset of the current pickups
		allGameIDs = BBGameController.instance.book.allGameIDs();

		
		theCharacter = BBGameController.instance.character;
		
	}

	void OnGUI()
	{
		GUI.skin = skin;
		if(!windowIsOpen)
		{
			drawOpenEditorButton();
			return;
		}
		// Loads the cached data on the first open frame, since the game objects may not exist when
		// the component starts.
		if(theCharacter == null)
			preloadData();
		drawWindow();
		drawNavButtons();
		drawCloseButton();
		if(mode == "Inventory")
			drawPickup();
		else if(mode == "Go To Section")
			drawSection();
		else if(mode == "Achievements")
			drawNote(achievementsNote());
		else if(mode == "Configuration")
			drawConfig();
	}

	/// <summary>
	/// One line for each achievement of the book: its name and whether it is gained.
	/// </summary>
	string achievementsNote()
	{
		// Rebuilt on every OnGUI call, creating one BBAchievement per record of both achievement
		// types.
		string note = string.Empty;
		foreach(string type in new string[] {"achievement", "imageAchievement"})
		{
			foreach(Hashtable record in BBGameController.instance.book.gameObjectsOfType(type))
			{
				BBAchievement achievement = new BBAchievement(record);
				bool gained = BBAchievementController.instance.hasGainedAchievement(achievement);
				note += achievement.description + (gained ? ": gained\n" : ": not gained\n");
			}
		}
		return note;
	}

	private void drawWindow()
	{

			// Recomputed on each draw so the window stays centred if the screen size changes.
			float windowX = (Screen.width - windowWidth)/2;
		float windowY = (Screen.height - windowHeight)/2;
		windowRect = new Rect(windowX,windowY,windowWidth,windowHeight);




		//the big gap
		navRect = windowRect;
		// With an 800x600 window and a gutter of 20, the options panel is 140 wide and 420 tall
		// (600 - 180), and the editor panel sits 160 further right and is 600 wide (800 - 140 -
		// 60).
		navRect.x += gutter;
		navRect.y += gutter*5;
		navRect.height-=gutter*7+40;
		navRect.width = 140;
		
		editorRect = navRect;
		
		editorRect.x += gutter+navRect.width;
		editorRect.width = windowRect.width - navRect.width -gutter*3;

		GUI.Box (windowRect,"Debug Editor");
		GUI.Box (navRect,"Options");
		GUI.Box (editorRect,mode);


	}

	private void drawNavButtons()
	{

		Rect buttonRect = navRect;
		buttonRect.x +=gutter;
		buttonRect.y += gutter*5;
		buttonRect.width -= gutter*2;
		// Buttons are stacked one below the other, each step moving down by labelHeight plus
		// gutter (60 with the defaults).
		buttonRect.height = labelHeight;
		
		if(GUI.Button (buttonRect,"Inventory")){
			
			mode = "Inventory";		
			
		}
		buttonRect.y += gutter+buttonRect.height;		

		if(GUI.Button (buttonRect,"Go To Section")){
			
			mode = "Go To Section";
			
		}
		buttonRect.y += gutter+buttonRect.height;
		if(GUI.Button (buttonRect,"Achievements")){
			
			mode = "Achievements";
			
		}
		buttonRect.y += gutter+buttonRect.height;		
		
		if(GUI.Button (buttonRect,"Configuration")){
			// Entering configuration mode clears the search, so the full list shows first.
			searchText=string.Empty;
			mode = "Configuration";
			
		}
		buttonRect.y += gutter+buttonRect.height;		
		
		// Flips the stored back-button setting, then reparses the current section and posts a font
		// update so the change shows at once.
		if(PlayerPrefs.GetInt("BBShowBackButtons",0)==0)
		{
		
			if(GUI.Button (buttonRect,"Show Back Buttons")){
				
				PlayerPrefs.SetInt("BBShowBackButtons",1);
				BBGameController.instance.section.reparseContent(null);
				BBNotificationServer.instance.postNotification("BBUpdateFont");
				mode="backButton";
				
			}
			
		}else
		{
			
			if(GUI.Button (buttonRect,"Hide Back Buttons")){
				
				PlayerPrefs.SetInt("BBShowBackButtons",0);
				BBGameController.instance.section.reparseContent(null);
				BBNotificationServer.instance.postNotification("BBUpdateFont");
				mode="backButton";
				
			}
			
		}
		
	}

	private void drawOpenEditorButton()
	{
		Rect buttonRect = new Rect(Screen.width - 280,Screen.height-40,55,23);
		
		if(GUI.Button (buttonRect,"Editor"))
		{
			windowIsOpen=true;
			preloadData();//classes are now loaded.. we can preload
		}
		
	}
	private void drawCloseButton()
	{
		Rect buttonRect = new Rect(0,0,150,40);
		buttonRect.x = windowRect.x + windowRect.width- buttonRect.width-gutter;
		buttonRect.y = windowRect.y + windowRect.height-buttonRect.height-gutter;
		
		if(GUI.Button (buttonRect,"Close"))
		{
			close();
		}
		
	}
	
	private void close()
	{
		
		windowIsOpen = false;
		// Relies on preloadData having set the character; stats are refreshed so the inventory
		// edits show.
		theCharacter.refreshStats();
		
	}
	
	
	
	
	
	#region GUI Parts
	private void drawPickup()
	{
		Rect viewRect = editorRect;
		
		
		viewRect.x += gutter;
		viewRect.y += gutter*5;
		viewRect.width = 390; 
		viewRect.height -= gutter*6;
		
		
		
		
		Rect buttonRect = viewRect;
		// The content height is one row step per ID, matching the step used after each row below.
		buttonRect.height = allGameIDs.Count*(labelHeight+gutter);
		buttonRect.width = 370;
		
		scrollViewVector = GUI.BeginScrollView(viewRect,scrollViewVector ,buttonRect);
		GUI.Box (buttonRect,"");
		
		
		
		
		
		
		//adjust for duplicate button
		
		buttonRect = viewRect;
		buttonRect.width = 70;
		buttonRect.height = labelHeight;
		
		// Columns: the label at gutter, "pickup" at gutter + 210, and "drop" one button width plus
		// gutter further right.
		buttonRect.x += gutter + 210; 
		buttonRect.y += gutter; 
		
		Rect dropButtonRect = buttonRect;
		dropButtonRect.x += gutter+buttonRect.width;
		
		Rect labelRect = buttonRect;
		labelRect.width = 200;
		labelRect.x = viewRect.x + gutter ;
		
		
		for(int i=0;i<allGameIDs.Count;i++)
		{
			
			
			string idString = allGameIDs[i] as string;			
			
			int numberOfItem = theCharacter.inventoryItemQuantity(idString);
			

			string labelToShow = idString;
			
			//clip this if its too tall...
			if(labelToShow.Length > 25)
			{
				labelToShow= idString.Substring(0,25) + "...";
				
			}
			string itemQuantityString = 	labelToShow+ "("+ numberOfItem + ")" ;

			GUI.Label (labelRect,itemQuantityString);
			
			if(GUI.Button (buttonRect,"pickup"))
			{
				theCharacter.pickupItemWithID(idString,1);
				
			}
			if(GUI.Button (dropButtonRect,"drop"))
			{
				// A quantity of -1 removes one item through the same pickup call.
				theCharacter.pickupItemWithID(idString,-1);
				
			}
			
			
			
			
			buttonRect.y += gutter + buttonRect.height;
			labelRect.y = buttonRect.y;
			dropButtonRect.y = buttonRect.y;
			
		}
		
		GUI.EndScrollView() ;
		
		
		
		

		
		
		buttonRect = viewRect;
		buttonRect.width = 90;
		buttonRect.height = labelHeight;
		buttonRect.x += gutter + 210; 
		// Placed above the top of the scroll view; it switches to the jump-to-section panel.
		buttonRect.y -= gutter + buttonRect.height; 
		
		if(GUI.Button (buttonRect,"free choice"))
		{
			mode = "Go To Section";
			
			
		}
		
	}

	void drawConfig()
	{
		Rect searchRect =editorRect;
		
		searchRect.x += 50;
		searchRect.y +=7+ gutter*3;
		
		searchRect.width = 100;
		searchRect.height= labelHeight;
		GUI.Label(searchRect,"narrow search:");
		searchRect.x +=searchRect.width+gutter;
		searchRect.width = 240;
		searchText = GUI.TextArea(searchRect,searchText);
		
		
		Rect viewRect = editorRect;
		
		
		viewRect.x += gutter;
		viewRect.y += gutter*10;
		viewRect.width = 620; 
		viewRect.height -= gutter*11;
		
		
		
		
		Rect buttonRect = viewRect;
		if(searchText.Length>0)
		{
			// Uses the row count from the previous frame, since the filtered count is known only
			// after drawing.
			buttonRect.height = searchRowCount*(labelHeight+gutter);
			
		}else
		{
			buttonRect.height = BBConfigManager.instance.configuration.Keys.Count*(labelHeight+gutter);	
		}
		
		buttonRect.width = 610;
		
		scrollViewVector = GUI.BeginScrollView(viewRect,scrollViewVector ,buttonRect);
		GUI.Box (buttonRect,"");
		
		
		buttonRect = viewRect;
		buttonRect.width = 310;
		buttonRect.height = labelHeight;
		
		buttonRect.x += gutter + 275; 
		buttonRect.y += gutter; 
		
		
		
		Rect labelRect = buttonRect;
		labelRect.width = 265;
		labelRect.x = viewRect.x + gutter ;
		
		// This is the skin's shared Label style: keys are drawn right-aligned and values
		// left-aligned, and it is left right-aligned afterwards, as drawNote also leaves it.
		GUIStyle keyLabelStyle = GUI.skin.GetStyle("Label");
		
		keyLabelStyle.alignment = TextAnchor.UpperLeft;
		keyLabelStyle.alignment= TextAnchor.UpperRight;
		GUI.Label (labelRect,"KEY");
		
		keyLabelStyle.alignment = TextAnchor.UpperLeft;
		
		GUI.Label (buttonRect,"VALUE");
		
		buttonRect.y += gutter + buttonRect.height;
		labelRect.y = buttonRect.y;
		
		List<string> sortedKeys = new List<string>();
		
		foreach(string firstKey in BBConfigManager.instance.configuration.Keys)
		{	
			sortedKeys.Add(firstKey);
		}
		
		sortedKeys.Sort();
		
		searchRowCount=1;
		foreach(string firstKey in sortedKeys)
		{	
			
			
			// Concatenating with an empty string turns any value into text; a null value becomes
			// empty.
			string secondString = string.Empty + BBConfigManager.instance.configuration[firstKey];
			
			//SEARCH 
			if(searchText.Length>0)
			{
				// A row is kept when the search text appears in either the key or the value,
				// ignoring case.
				if(!secondString.ToLower().Contains(searchText.ToLower()) && !firstKey.ToLower().Contains(searchText.ToLower()))
				{
					continue;
				}
				
			}
			
			keyLabelStyle.alignment = TextAnchor.UpperRight;
			GUI.Label (labelRect,firstKey);

			keyLabelStyle.alignment = TextAnchor.UpperLeft;
			GUI.Label (buttonRect,secondString);
			

			
			buttonRect.y += gutter + buttonRect.height;
			labelRect.y = buttonRect.y;
			searchRowCount++;
			
			
		}
		
		GUI.EndScrollView() ;
		
		
		
		
		keyLabelStyle.alignment = TextAnchor.UpperRight;
		
		


	}
	
	private void drawSection()
	{
		Rect searchRect =editorRect;
		
		searchRect.x += 50;
		searchRect.y +=23+ gutter*5;
		
		searchRect.width = 100;
		searchRect.height= labelHeight;
		GUI.Label(searchRect,"Jump To Section:");
		searchRect.x +=searchRect.width+gutter;
		searchRect.width = 40;
		sectionText = GUI.TextArea(searchRect,sectionText);
		searchRect.x +=searchRect.width+gutter;
		searchRect.width = 80;
		if(GUI.Button(searchRect,"GO!"))
		{	
			// Empty or non-numeric input does nothing. Otherwise jumpToSection is sent to the
			// object tagged masterLayout and the window closes.
			if(sectionText.Length<1)return;
			
			int sectionID;
			if(!int.TryParse(sectionText,out sectionID))return;
			
			GameObject bookAsset= GameObject.FindWithTag("masterLayout");
			
			bookAsset.SendMessage("jumpToSection",sectionID,SendMessageOptions.DontRequireReceiver);
			close();
		}
		
		
		
	}
	
	private void drawNote(string note)
	{
		Rect searchRect =editorRect;
		
		searchRect.x += 50;
		searchRect.y +=23+ gutter*5;
		
		searchRect.width = 400;
		// The note area is 400 wide and five label heights tall.
		searchRect.height= labelHeight*5;
		GUIStyle keyLabelStyle = GUI.skin.GetStyle("Label");
		
		keyLabelStyle.alignment = TextAnchor.UpperLeft;
		
		GUI.Label(searchRect,note,keyLabelStyle);
		
		keyLabelStyle.alignment = TextAnchor.UpperRight;
		
	}
	
		#endregion

}
