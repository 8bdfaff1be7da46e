/*
 * Portrait-only header that alternates a title and a section header in the same position. In
 * landscape it destroys itself at Start. Otherwise it starts with the section header shown, and on
 * each BBToggleHeader notification, such as those posted on page flips, it swaps the two after
 * invokeDelay seconds.
 */
using UnityEngine;

public class BBPortraitHeader : MonoBehaviour
{
		public BBConfigTextMesh titleHeader;
		public TextMesh sectionHeader;
		public  float invokeDelay = 0.17f;
		// Use this for initialization
		void Start ()
		{
			if (BBGameScreen.Height() < BBGameScreen.Width())
			{
				GameObject.Destroy(gameObject);
				return;
			}
			
			sectionHeader.transform.position = titleHeader.transform.position;
			titleHeader.gameObject.SetActive(false);
		
			BBNotificationServer.instance.addObserver(gameObject, "BBToggleHeader");
		}
		
		private void toggle()
		{
			if (titleHeader.gameObject.activeSelf)
			{
				titleHeader.gameObject.SetActive(false);
				sectionHeader.gameObject.SetActive(true);
			}
			else
			{
				titleHeader.gameObject.SetActive(true);
				sectionHeader.gameObject.SetActive(false);
			}
		}
		
		private void BBToggleHeader()
		{
			Invoke("toggle", invokeDelay);
		}
		
}
