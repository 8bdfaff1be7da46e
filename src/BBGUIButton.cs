/*
 * Draws an IMGUI button at the widget's placement rect and, when pressed, sends the message to the
 * target, which defaults to its own GameObject.
 */
using UnityEngine;

public class BBGUIButton : BBGUIWidget
{

	public string buttonLabel="Add Link";
	public string message ="buttonDidPress";
	public GameObject target;
	// Use this for initialization
	void Start ()
	{

		if(target==null)
		{
			target= gameObject;	
		}


	}

	void OnGUI ()
	{
		if(GUI.Button(placementRect(),buttonLabel))
		{
			if(target!=null)
			{
				target.SendMessage(message,SendMessageOptions.DontRequireReceiver);
			}

		}

	}
}
