/*
 * On start, and only when no load is flagged, the network is reachable and the config manager
 * allows it, starts a coroutine that updates downloadable books. That coroutine keeps only the
 * book sets that match the saved language and fetches each one's manifest. It queues every book
 * whose manifest differs from the stored one and whose version is above the set's base version. It
 * then downloads the queued books behind a popup and progress bar, writes book and manifest files
 * to the documents directory and reloads the main book. The flags isAlreadyLoading and
 * wasCancelled are shared with doConfigLoad (a single-book variant) and cancelUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBCloudDownload : MonoBehaviour 
{
	/// <summary>
	/// Each set supplies a dot-separated bookID whose last token may be a two-letter language code,
	/// a bookKey used to build its file name, and a baseVersion.
	/// </summary>
	public CloudConfigSet[] bookConfigSets;
	public string configURL = "http://bookstore.example/config/storeConfig.json";
	public string bookURL="http://bookstore.example/books/";
	public GameObject progressObject;
	public GameObject progressBar;
	public GameObject bigBlackThing;

	public UILabel statusLabel;
	public Vector3 panelPosition;
	/// <summary>
	/// Start does nothing while this is set; only doConfigLoad sets it, and both coroutines clear
	/// it on error, cancel and completion.
	/// </summary>
	bool isAlreadyLoading=false;
	/// <summary>
	/// Set by the popup's cancel button; the download loops test it only after a request has
	/// finished.
	/// </summary>
	bool wasCancelled=false;





	// Use this for initialization
	void Start () 
	{
		if(statusLabel!=null)statusLabel.text="";
		
		
		if(isAlreadyLoading)
		{				
			return;
		
		
		}
		
		//do not load if there is no internet
		if(Application.internetReachability==NetworkReachability.NotReachable)
		{
			return;
		}
		
		// Cloud updates can be switched off by configuration; in that case nothing is requested.
		if(!BBConfigManager.instance.allowCloudDownload)
		{
			return;
			
		}


		Debug.Log("START CLOUD DOWNLOAD CHECK");
		StartCoroutine(doMultiConfigLoad());


	}

	IEnumerator doMultiConfigLoad()
	{
		List<CloudConfigSet> localizedBooks = new List<CloudConfigSet>();
		List<CloudConfigSet> booksThatNeedLoading = new List<CloudConfigSet>();

		//used to show notice only ONCE
		bool didShowNotice=false;

		string language = PlayerPrefs.GetString ("au.com.privivel.language", "en");
		Debug.Log("language "+language);
		// English keeps sets whose last bookID token is not two characters long; any other
		// language keeps only sets whose last token equals it. Example: with "fr", "story.fr" is
		// kept and "story" skipped; with "en", "story" is kept and "story.en" skipped.
		foreach(CloudConfigSet configSet in bookConfigSets)
		{
			string[] tokens = configSet.bookID.Split(new char[]{'.'});
			//need to do special logic for bookIDs according to the 
			//default language

			//English First
			if(language=="en")
			{	
				if(tokens[tokens.Length-1].Length==2)continue;

				localizedBooks.Add(configSet);

			}else
			{						
				if(tokens[tokens.Length-1]==language)
				{
					localizedBooks.Add(configSet);
				}else
				{
					continue;
				}


			}




		}
		
		WWW www;

		for(int i =0 ;i<localizedBooks.Count;i++)
		{

			bool didBail = false;	
			string URL =manifestURL(localizedBooks[i]);
			www = new WWW(URL);

			// Polls every 0.1 s; after more than 20 polls (about 2 s) it gives up and stops
			// checking the remaining books, but books already queued are still downloaded below.
			int watchdog=0;
			while(!www.isDone && !didBail)
			{
				Debug.Log("trying to load mainfest for "+localizedBooks[i].bookID);
				watchdog++;
				if(watchdog > 20)
				{
					Debug.Log("taking too long.. bailing");
					isAlreadyLoading=false;
					didBail=true;
		
				}
				yield return new WaitForSeconds(0.1f);

			}

			if(didBail)
			{
				break;

			}



			// A manifest error ends the whole coroutine before any download, including books
			// queued earlier.
			if(www.error!=null  )
			{
				Debug.Log("Error loading mainfest file:"+www.error);
				statusLabel.text="ERROR Could not load mainfest file: "+URL;
				isAlreadyLoading=false;

				yield break;

				
			}
						
			if(needToLoadBookWithManifest(www.text,localizedBooks[i]))
			{
				// The popup and the progress reset happen once, for the first book that needs
				// loading; the bar starts at a scale of 0.01 rather than 0.
				if(!didShowNotice)
				{

					//wait for player prefs... 
					//PlayerPrefs.Save calls are not done synchronous until the end of the frame
					//if we do not wait, we will "Update" the book when it actually 
					//should have already been updated
					if(Time.timeSinceLevelLoad<0.15f)yield return new WaitForSeconds(0.1f);


					popupDownloadNotice();

					Vector3 progressScale=progressObject.transform.localScale;
					progressScale.x=0.01f;
					progressObject.transform.localScale=progressScale;
					didShowNotice=true;
				}
				
				//Process file name..
				localizedBooks[i].manifest=www.text;
				// Both file names come from fileNameForSet, so they carry the language prefix when
				// the language is not English.
				localizedBooks[i].manifestFilename=fileNameForSet(localizedBooks[i],"_manifest.txt");
				
				localizedBooks[i].bookFilename=fileNameForSet(localizedBooks[i],"_external.txt");

				//We save this to the books array on the end
				booksThatNeedLoading.Add(localizedBooks[i]);

				// Ends up holding the bookID of the last queued book.
				PlayerPrefs.SetString("BBCloudDownloadVersion",localizedBooks[i].bookID);
				yield return null;
				
			}


		}
		
		// No book needed loading, so no popup is shown and nothing is downloaded.
		if(!didShowNotice)
		{			
			yield break;
		}

		//print out the progress here.. again..
		float progressPerBook = 1f/booksThatNeedLoading.Count;
		float previousProgress=0;
		
		foreach(CloudConfigSet configSet in booksThatNeedLoading)
		{
			// The manifest text itself is the book file's name under the book's folder.
			string bookJSONURL=bookURL+configSet.bookID+"/"+configSet.manifest;
			Debug.Log("try book URL: "+bookJSONURL);
			www = new WWW(bookJSONURL);

			//while loop progress
			while(!www.isDone)
			{
				if(progressObject!=null)
				{
	
					Vector3 progressScale=progressObject.transform.localScale;
					progressScale.x=(www.progress*progressPerBook + previousProgress);
					progressObject.transform.localScale=progressScale;
					progressObject.BroadcastMessage ("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
				}
				
								
				int percent = (int)((www.progress*progressPerBook + previousProgress) * 100f);
				statusLabel.text=BBConfigManager.instance.stringForKey("update status")+percent;			
				yield return new WaitForSeconds(0.1f);
			}


			// A cancel takes effect only after the current request finishes; that book and later
			// ones are not saved, while books saved before it stay on disk.
			if(wasCancelled)
			{
				isAlreadyLoading=false;
				yield break;
				

			}			

			
			if(www.error!=null)
			{	
				Debug.Log("Error loading book file:"+www.error);

				statusLabel.text=BBConfigManager.instance.stringForKey("update book error")+bookJSONURL;		
				isAlreadyLoading=false;
				yield break;

					
			}	
			previousProgress+=progressPerBook;



			Debug.Log("loaded book! "+configSet.bookID);

			Debug.Log("saving book to persistent storage: "+configSet.bookFilename);
			// Writing the manifest alongside the book makes needToLoadBookWithManifest return
			// false for it on the next run.
			BBSystemHelper.saveStringToFile(www.text,configSet.bookFilename);
			BBSystemHelper.saveStringToFile(configSet.manifest,configSet.manifestFilename);
			
		}


		// The main book is reloaded once, after every queued book has been saved.
		BBGameController.reloadMainBook();	



		statusLabel.text=BBConfigManager.instance.stringForKey("update completed");

		
		BBUIPopupPanel.sharedPopupPanel.unpop();
		isAlreadyLoading=false;

		progressObject.transform.localScale=Vector3.one;
		progressObject.BroadcastMessage ("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
				
		bigBlackThing.SetActive(false);

		// The bar stays visible at full width for one second before closeProgressBar hides it.
		Invoke("closeProgressBar",1f);


	}

	//need a way to init the current manifest
	public bool needToLoadBookWithManifest(string manifest ,CloudConfigSet configSet)
	{


		// Returns false when the stored manifest text is identical. Otherwise the part before the
		// first underscore is read as the version and must be greater than the set's baseVersion.
		// Example: a manifest starting "1212_" with a baseVersion of 1200 gives true, and with
		// 1212 gives false.
		string manifestFilename =fileNameForSet(configSet,"_manifest.txt");
		
		string currentManifest =BBSystemHelper.stringWithContentsOfFile(manifestFilename);
		if(currentManifest==manifest)
		{
			return false;
		}
		
		//manifest looks like:
		//1212_32183132_____-_MicroAdventure__-_Constant_Income_en
		
		
		string[] tokens = manifest.Split(new char[]{'_'});
		
		int versionNumber=BBSystemHelper.intFromHashObject(tokens[0]);
		int baseGAMLVersion = configSet.baseVersion;

		if(versionNumber<=baseGAMLVersion)
		{
			return false;
			
		}
		
		return true;
	}

	/// <summary>
	/// Builds documentsDirectory + "/" + [language + "_" when not English] + localized book name +
	/// suffix. Example: language "fr", book name "Story" and suffix "_manifest.txt" give
	/// dir/fr_Story_manifest.txt.
	/// </summary>
	public string fileNameForSet(CloudConfigSet configSet,string suffix)
	{
		string bookName = BBConfigManager.instance.stringForKey(configSet.bookKey);
		string directory = BBSystemHelper.documentsDirectory();

		//if we are in another language - use that for the filename...
		string language = PlayerPrefs.GetString ("au.com.privivel.language", "en");
		if(language!="en")bookName=language+"_"+bookName;

		return directory+"/"+bookName+suffix;
	}


	public string manifestURL(CloudConfigSet configSet)
	{
		string bookID=configSet.bookID;

		// Every book's manifest sits at a fixed manifest.txt under its bookID folder.
		string URL = bookURL+bookID+"/manifest.txt";


		return URL;
	}

	/// <summary>
	/// Single-book update by index into bookConfigSets. It stores to the file name taken from the
	/// "gamebookPrefix" config key and compares against the "GAMLBaseVersion" config value rather
	/// than against the set's own base version.
	/// </summary>
	IEnumerator doConfigLoad(int bookIndex)
	{

	
		isAlreadyLoading=true;
		string manifestURL=bookURL+bookConfigSets[bookIndex].bookID+"/manifest.txt";

		Debug.Log("manifest url:"+manifestURL);
		WWW www = new WWW(manifestURL);

		yield return null;

		int watchdog=0;
		while(!www.isDone)
		{
			Debug.Log("trying to load mainfest");
			watchdog++;
			// Polls every 0.2 s and stops waiting after more than 15 polls (about 3 s).
			if(watchdog > 15)
			{
				Debug.Log("taking too long.. bailing");
				isAlreadyLoading=false;
				break;
				
			}
			yield return new WaitForSeconds(0.2f);
		}


		//only do this if we are NOT already loading at startup..
		//we want to wait for player prefs to be done..
		if(Time.timeSinceLevelLoad<0.15f)yield return new WaitForSeconds(0.1f);
			

		if(www.error!=null  )
		{
			Debug.Log("Error loading mainfest file:"+www.error);
			statusLabel.text="ERROR Could not load mainfest file: "+manifestURL;
			isAlreadyLoading=false;
			yield break;

		}
		

		//manifest looks like:
		//1212_32183132_____-_MicroAdventure__-_Constant_Income_en


		string manifest = www.text;
		string[] tokens = manifest.Split(new char[]{'_'});
		



		string bookName = BBConfigManager.instance.stringForKey("gamebookPrefix");
		string directory =BBSystemHelper.documentsDirectory();

		string manifestFilename = directory+"/"+bookName+"_manifest.txt";
		string fileName = directory+"/"+bookName+"_external.txt";


		string currentManifest =BBSystemHelper.stringWithContentsOfFile(manifestFilename);
		// An unchanged manifest means the stored book is current, so nothing more is requested.
		if(currentManifest==manifest)
		{
			isAlreadyLoading=false;
			yield break;
		}

		string bookJSONURL=bookURL+bookConfigSets[bookIndex].bookID+"/"+www.text;
		// The book request starts before the version check below; if that check fails, the
		// coroutine simply stops.
		www = new WWW(bookJSONURL);


		int versionNumber=BBSystemHelper.intFromHashObject(tokens[0]);
		int baseGAMLVersion = BBConfigManager.instance.intForKey("GAMLBaseVersion");


		if(versionNumber<=baseGAMLVersion)
		{
			isAlreadyLoading=false;
			yield break;
		
		}




	
		popupDownloadNotice();

		Debug.Log("whaa "+BBConfigManager.instance.stringForKey("update status"));
		
		statusLabel.text=BBConfigManager.instance.stringForKey("update loading new book")+tokens[0];
		
		//print out the progress here.. again..
		
		while(!www.isDone)
		{
			if(progressObject!=null)
			{
				
				Vector3 progressScale=progressObject.transform.localScale;
				progressScale.x=www.progress;
				progressObject.transform.localScale=progressScale;
				progressObject.BroadcastMessage ("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
			}
			
			
			int percent = (int)(www.progress * 100f);
			statusLabel.text=BBConfigManager.instance.stringForKey("update status")+percent;			
			yield return new WaitForSeconds(0.1f);
		}
		
		
		
		if(wasCancelled)
		{
			isAlreadyLoading=false;
			yield break;
			
		
		}
		if(www.error!=null)
		{
			Debug.Log("Error loading book file:"+www.error);

			statusLabel.text=BBConfigManager.instance.stringForKey("update book error")+bookJSONURL;		
			isAlreadyLoading=false;
			yield break;

		
		}else
		{		
			
			
			Debug.Log("loaded book!");

			Debug.Log("saving book to persistent storage: "+fileName);
			BBSystemHelper.saveStringToFile(www.text,fileName);
			BBSystemHelper.saveStringToFile(manifest,manifestFilename);

			//reload the book here..
			BBGameController.reloadMainBook();
			
			
		}

		statusLabel.text=BBConfigManager.instance.stringForKey("update completed");


		
		// Stores the manifest's version token here, whereas doMultiConfigLoad stores a bookID
		// under the same key.
		PlayerPrefs.SetString("BBCloudDownloadVersion",tokens[0]);
		BBUIPopupPanel.sharedPopupPanel.unpop();
		isAlreadyLoading=false;

		progressObject.transform.localScale=Vector3.one;
		progressObject.BroadcastMessage ("MarkAsChanged",SendMessageOptions.DontRequireReceiver);



		bigBlackThing.SetActive(false);

		Invoke("closeProgressBar",1f);
	}


	/// <summary>
	/// Called by name through Invoke after a completed update.
	/// </summary>
	public void closeProgressBar()
	{
		progressBar.SetActive(false);

	}

	/// <summary>
	/// Shows a one-button popup whose button calls cancelUpdate on this GameObject, shows the
	/// progress bar and overlay, and sets the status to the localized prefix followed by 0.
	/// </summary>
	public void popupDownloadNotice()
	{

		BBUIPopupPanel.sharedPopupPanel.setPopupContents(BBConfigManager.instance.stringForKey("update popup"));
		BBUIPopupPanel.sharedPopupPanel.buttonCount=1;

		BBUIPopupPanel.sharedPopupPanel.setButtonLabel(0,BBConfigManager.instance.stringForKey("update cancel"));
		BBUIPopupPanel.sharedPopupPanel.setButtonAction(0,"cancelUpdate",this.gameObject);
		BBUIPopupPanel.sharedPopupPanel.showPopup();

		progressBar.SetActive(true);
		bigBlackThing.SetActive(true);
		statusLabel.text=BBConfigManager.instance.stringForKey("update status")+"0";
		

	
	}

	/// <summary>
	/// Hides the bar and overlay at once; the running coroutine sees the flag once its current
	/// request finishes.
	/// </summary>
	public void cancelUpdate()
	{
		progressBar.SetActive(false);
		bigBlackThing.SetActive(false);
		wasCancelled = true;
	}

}
