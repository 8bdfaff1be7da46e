using UnityEngine;

public class BBDesktopMenuHide : MonoBehaviour
{	
	// Use this for initialization
	void Start()
	{
		BBNotificationServer.instance.addObserver( gameObject, "BBPopupDidClose" );
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void BBPopupDidClose()
	{
		// Reopens the menu camera and its parent whenever any popup closes, whatever its
		// visibility was before.
		gameObject.camera.enabled = true;
		gameObject.transform.parent.gameObject.SetActive( true );
	}
	
	public void toggleVisible()
	{
		gameObject.camera.enabled = !gameObject.camera.enabled;
		// The parent stays active, as a hidden parent would hide this object too and no
		// notification would reach it.
		gameObject.SetActive( true );
	}
}
