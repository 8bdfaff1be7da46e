using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places a spacer (a copy of spacerPrefab) under the text of a page.
/// </summary>
public class BBSpacerController : MonoBehaviour
{
	private static BBSpacerController sharedInstance = null;
	public static BBSpacerController instance
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBSpacerController)) as BBSpacerController;

				if(sharedInstance == null)
				{
					Debug.Log("Could not locate a BBSpacerController object. You have to have exactly " +
					          "one BBSpacerController in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	public GameObject spacerPrefab;
	private List<GameObject> spacers = new List<GameObject>();

	public void showTextureAtPoint(Vector3 point, GameObject parent)
	{
		GameObject spacer = (GameObject)Instantiate(spacerPrefab);
		spacer.transform.parent = parent.transform;
		spacer.transform.localPosition = point;
		spacers.Add(spacer);
	}

	/// <summary>
	/// Removes every spacer: pages are reused, and a new layout of the same section places its
	/// spacers anew.
	/// </summary>
	public void clearSpacers(int sectionID)
	{
		foreach(GameObject spacer in spacers)
		{
			if(spacer != null)
			{
				Destroy(spacer);
			}
		}
		spacers.Clear();
	}
}
