/*
 * Shows the current section's display number in the attached UILabel, at Start and on each
 * BBSectionDidReflow notification. The label stays empty for non-game books and for display IDs
 * below 1.
 */
using UnityEngine;

public class BBPageNumberDisplay : MonoBehaviour
{
	 UILabel	myLabel;
	 
	 void Start ()
	  {
		myLabel = GetComponent<UILabel>();

		BBNotificationServer.instance.addObserver( gameObject, "BBSectionDidReflow" );
			
		BBSectionDidReflow();
	  }
	  
	  void BBSectionDidReflow()
	  {
		  if (BBGameController.instance.nonGameBook == true)
		  {
			  myLabel.text = string.Empty;
		  }
		  else if (BBGameController.instance.section.displayID < 1)
		  {
			  myLabel.text = string.Empty;
		  }
		  else
		  {
			  myLabel.text = string.Empty + BBGameController.instance.section.displayID;
		  }
	  }
}
