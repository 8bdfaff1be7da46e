/*
 * Builds a vertical list of bookmark rows from the save game names, starting a short delay after
 * the late-load notification. Each update destroys the old rows and instantiates new ones, and the
 * note is hidden when any saves exist.
 */
using UnityEngine;
using System.Collections;

public class BBBookmarkListDisplay : MonoBehaviour {

	Vector3 placement;
	public GameObject bookmarkPrefab;
	public GameObject note;
	ArrayList bookmarks = new ArrayList();
	public float spacing = 65;
	
	public void Start() {
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}
	
	public void lateLoad() {
		// one frame for the display to appear?
		Invoke("updateDisplay", 0.2f); 
	}
	
	public void updateDisplay() {
		// Old rows are destroyed first so repeated updates don't stack duplicates.
		foreach(GameObject item in bookmarks) {
			Destroy(item);
		}
		
		bookmarks.Clear();
		
		placement = Vector3.zero;
		
		ArrayList toList = BBGameController.instance.saveGameController.saveGameNames();

		if (toList.Count > 0) {
			note.SetActive(false);
		}
		
        for (int i = 0; i < toList.Count; i++){
			
			string s = (string)toList[i];
			
			GameObject bookmarkItemGO = Instantiate(bookmarkPrefab) as GameObject;
			// setBookmark is called by message on the new row's components.
			bookmarkItemGO.SendMessage("setBookmark", s);
			bookmarkItemGO.transform.parent = transform;
			bookmarkItemGO.transform.localPosition = placement;
			// Scale is reset after reparenting so rows keep their prefab size under this
			// transform.
			bookmarkItemGO.transform.localScale = Vector3.one;
			
			bookmarks.Add(bookmarkItemGO);
			
			// With the default spacing of 65, rows sit at y 0, -65, -130 and so on.
			placement.y -= spacing;
        }	
	}
}
