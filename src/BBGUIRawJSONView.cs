using UnityEngine;



//used dumping and recovery of data when someone overedits object :/
public class BBGUIRawJSONView : MonoBehaviour
{
	
	
	//shows raw JSON as a TextArea
	//ptobably best used for dumping / backup / recovery
	//probably best iif you just hide this in the final scene  and work on the json    
	
	public BBGUISectionEditor editor;
	
	public float left=10;
	public float height = 400;
	
	Vector2 scrollViewVector = Vector2.zero;

	void OnGUI ()
	{
		BBGUIController.setSkin();
		float width = Screen.width;
		
		// Panel along the bottom of the screen, inset 10 px on the right and bottom.
		Rect startRect =new Rect(left,Screen.height-height,width-left-10,height-10);
		
		Rect contentRect = startRect;
		
		string raw = editor.rawJSON();
		// Content is 20 px narrower than the view, leaving room for the scrollbar. Its height fits
		// the whole text, so all of it can scroll.
		contentRect.width -=20;
		contentRect.height = GUI.skin.textArea.CalcHeight(new GUIContent(raw),contentRect.width);
		scrollViewVector = GUI.BeginScrollView(startRect,scrollViewVector ,contentRect);

		// The returned text is ignored, so typing here changes nothing.
		GUI.TextArea(contentRect,raw);
		GUI.EndScrollView() ;
		
	}
}
