using UnityEngine;
using System.Collections;


/// <summary>
/// Shows one tag editor per token of a section. Editors are pooled and reused across sections.
/// </summary>
public class BBGUISectionEditor : MonoBehaviour
{
	
	
	BBBook theBook;
	BBSection theSection;
	
	public GameObject tagEditorPrefab;
	public int sectionID=1;
	
	ArrayList tagEditors = new ArrayList();
	ArrayList tagEditorPool = new ArrayList();
	
	ArrayList contentChunks = new ArrayList();
	ArrayList tags = new ArrayList();
	
	
	bool doCheckForReparse=true;
	
	
	public string rawJSON()
	{
		// Breaks the line after each "}," so each token reads on its own line.
		string rawJSON =  BBJSONParser.JsonEncode(contentChunks).Replace("},","},\n").Replace("\\\\n","\\n");
		
		
		
		return rawJSON;
		
	}
	
	
	// Use this for initialization
	void Start ()
	{
		
		theBook = BBGameController.instance.book;
		
		//if there is no book loaded - load something up here
		if(theBook ==null)
		{
			theBook = new BBBook(BBConfigManager.instance.stringForKey("gamebookPrefix"));
			BBGameController.instance.book = theBook;
			
		}
		
		//save so BBBook doesn't auto-open on load
		theBook.saveBookToPersistentStorage();
		
		
		//start with section 1
		changeToSection(1);
		
		
		StartCoroutine(checkForReparse());
	}
	
	
	
	void OnGUI()
	{
		
		Rect startRect = new Rect(80,100,500,500);
		
		foreach(BBGUITagEditor tagEditor in tagEditors)
		{
			
			tagEditor.drawGUI(startRect);
			
			startRect.y +=tagEditor.height;
			
			
		}
		
	}
	
	/// <summary>
	/// Polls every 0.25 s. Only the first dirty editor is reparsed per pass, since reparsing
	/// inserts editors and shifts indexes.
	/// </summary>
	IEnumerator checkForReparse()
	{
		doCheckForReparse=true;
		int index=0;
		while(doCheckForReparse)
		{

			index=0;
			while(index<tagEditors.Count)
			{
				BBGUITagEditor editor = tagEditors[index] as BBGUITagEditor;
				if(editor.dirty)
				{
					reparseEditor(index);
					break;
				}
				index++;
			}
			yield return new WaitForSeconds(0.25f);
			
		}
		
		yield break;
	}
	
	
	/// <summary>
	/// Splits an editor's text at newlines. For example, "a\nb\nc" becomes text "a", parabreak,
	/// text "b", parabreak, text "c", inserted right after the original editor.
	/// </summary>
	public void reparseEditor(int index)
	{
		Debug.Log("reparse! "+index);
		
		BBGUITagEditor editor = tagEditors[index] as BBGUITagEditor;
		
		string newContent = editor.contents;
		
		//see if the editor's contents have newlines...
		string[] returnTokens = newContent.Split(new char[]{'\n'});
		
		//if there is NOT a return delete, just return...
		//we still have to clear the dirty flag
		if(returnTokens.Length<2)
		{
			editor.dirty=false;
			return;
			
		}
		
		editor.contents = returnTokens[0];
		
		editor.dirty=false;
		
		
		for(int i=1;i<returnTokens.Length;i++)
		{
			
			//each newline becomes a parabreak tag, as BBSection reads a newline in a text
			BBGUITagEditor breakEditor = getNextTagEditor();
			Hashtable breakTagHash = new Hashtable();
			breakTagHash["type"]="parabreak";
			breakEditor.setTag(breakTagHash);
			// getNextTagEditor appends at the end, so the editor is moved to sit after index.
			tagEditors.Remove(breakEditor);
			tagEditors.Insert(++index,breakEditor);
			
			BBGUITagEditor newEditor = getNextTagEditor();
			
			Hashtable newTagHash = new Hashtable();
			
			newTagHash["type"]="text";
			newTagHash["value"]=returnTokens[i];
			
			
			newEditor.setTag(newTagHash);	
			tagEditors.Remove(newEditor);
			tagEditors.Insert(++index,newEditor);	
		}
		
		
		
	}
	
	/// <summary>
	/// The editors' tokens, with their texts, become the book's section; the book is saved to the
	/// documents folder, from where it loads from now on.
	/// </summary>
	public void saveCurrentSection()
	{
		// Nothing is shown before the first section.
		if(tagEditors.Count == 0)
			return;
		contentChunks.Clear();
		foreach(BBGUITagEditor tagEditor in tagEditors)
		{
			if((tagEditor.theTag["type"] as string) == "text")
				tagEditor.theTag["value"] = tagEditor.contents;
			contentChunks.Add(tagEditor.theTag);
		}
		// A copy is stored, so clearing contentChunks later leaves the book's section intact.
		theBook.masterTable["section_" + sectionID] = new ArrayList(contentChunks);
		theBook.cacheSectionWithID(sectionID);
		// A game that goes on with this section reads the edited one.
		if(BBGameController.instance.section != null && BBGameController.instance.section.sectionID == sectionID)
			BBGameController.instance.section = theBook.sectionWithID(sectionID);
		theBook.saveBookToPersistentStorage();
	}
	
	public void clearTagEditors()
	{
		
		
		// Editors go back to the pool and stay hidden until reused.
		tagEditorPool.AddRange(tagEditors);
		tagEditors.Clear();
		
		
		foreach(BBGUITagEditor tagEditor in tagEditorPool)
		{
			tagEditor.gameObject.SetActive(false);
		}
		
		
	}
	
	public void changeToSection(int anID)
	{
		
		// Saving comes first so the previous section's edits are kept. On the first call there are
		// no editors, so nothing is saved.
		saveCurrentSection();
		contentChunks.Clear();
		tags.Clear();
		clearTagEditors();
		
		ArrayList sectionContent=theBook.sectionTokensWithID(anID);
		
		
		contentChunks.AddRange(sectionContent);
		unrollContent(contentChunks);
		
		sectionID=anID;
		
		BroadcastMessage("sectionDidChange",sectionID, SendMessageOptions.DontRequireReceiver);
		
	}
	
	
	
	
	//This is where the pool comes in
	//Editors actually show up in Rectangle order
	public BBGUITagEditor getNextTagEditor()
	{
		
		if(tagEditorPool.Count>0)
		{
			// Pooled editors are reused oldest first; a new prefab instance is made only when the
			// pool is empty.
			BBGUITagEditor returnValue = tagEditorPool[0] as BBGUITagEditor;
			tagEditors.Add(returnValue);
			tagEditorPool.RemoveAt(0);
			
			return returnValue;
			
		}else
		{
			
			GameObject dopple = Instantiate(tagEditorPrefab) as GameObject;
			BBGUITagEditor returnValue = dopple.GetComponent<BBGUITagEditor>();
			tagEditors.Add(returnValue);
			
			return returnValue;
			
		}
	}
	
	
	//unrolls a content array (section) and generates the parser components in order
	public void unrollContent(ArrayList chunks)
	{
		foreach(Hashtable tagTable in chunks)
		{
			
			BBGUITagEditor tagEditor= getNextTagEditor();
			tagEditor.setTag(tagTable);
			
			
			
		}
		
		
		
	}
}
