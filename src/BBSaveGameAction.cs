/*
 * Calls the game controller's autoSave on touch-up.
 */
using UnityEngine;

public class BBSaveGameAction : MonoBehaviour
{	
	void doTouchUp()
	{
		BBGameController.instance.autoSave();
	}
}
