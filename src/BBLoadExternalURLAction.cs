/*
 * Opens url through Application.OpenURL on click or when delayOpen is called; setExternalURL
 * replaces it.
 */
using System;
using UnityEngine;

public class BBLoadExternalURLAction : MonoBehaviour
{
	public String url;
	public String urlKey;
	
	public void setExternalURL(string newUrl)
	{
		url = newUrl;
	}
	
	void OnClick()
	{
		Application.OpenURL(url);
	}
	
	public void delayOpen()
	{
		Application.OpenURL(url);
	}
}
