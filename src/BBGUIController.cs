/*
 * Lazy singleton: the first access to instance searches the scene and caches the BBGUIController
 * it finds, logging when there is none; setSkin applies that object's skin to later GUI calls.
 */
using UnityEngine;

public class BBGUIController : MonoBehaviour
{	

	#region Singleton

	private static BBGUIController sharedInstance=null;
	public static BBGUIController instance
	{
		get
		{
			if(sharedInstance==null)
			{
				sharedInstance = FindObjectOfType(typeof(BBGUIController)) as BBGUIController;
				
				if(sharedInstance==null)
				{
					Debug.Log("Could not locate a BBGUIController object. You have to have exactly " +
					                   "one BBGUIController in the scene.");
				}

			}
			return sharedInstance;

		}
	}

	#endregion

	public GUISkin skin;

	public static void setSkin()
	{
		GUI.skin = instance.skin;
	}
}
