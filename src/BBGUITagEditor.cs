/*
 * Edits one section token. setTag stores the hashtable and, for text tokens, copies the value into
 * contents. drawGUI shows text tokens as a TextArea sized to the text (at least 10 high) and other
 * tokens as a 2-unit gap, and leaves the height in height so the caller can stack editors. An edit
 * that changes the text and contains a newline sets dirty.
 */
using UnityEngine;
using System.Collections;


public class BBGUITagEditor : MonoBehaviour
{


	public Hashtable theTag;
	public string contents;
	public Rect placement= new Rect(10,30,100,30);
	
	public float height;
	
	//states
	public bool dirty;
	
	
	private bool isText;
	
	
	public void setTag(Hashtable aTagTable)
	{

	
		theTag=aTagTable;
		
		dirty = false;
		isText=false;
		
		string type = theTag["type"] as string;
		
		
		if(type=="text")
		{
			isText=true;
			contents = theTag["value"] as string;
			return;
			
		}
		
	
	}



	public void drawGUI(Rect placement)
	{

		if(isText)
		{
			drawTextGUI(placement);
		}else
		{

			height=2;

		}


	}

	public void drawTextGUI(Rect placement)
	{

		height=GUI.skin.textArea.CalcHeight(new GUIContent(contents),placement.width);
		
		if(height<10)
		{
			height=10;
			
		}
		
		placement.height=height;		
		
		
		//Hack alert - null strings do not render on iphone...
		if(contents==null) contents=string.Empty;
		
		string oldContent = contents;
		string newContent  = GUI.TextArea(placement,contents);
		
		if(newContent!=oldContent && newContent.Contains("\n"))
		{
			dirty=true;
		}
		contents = newContent;

	}

}
