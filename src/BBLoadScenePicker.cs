/*
 * When enabled, chooses whether to instantiate the intro loader or the main menu loader. The intro
 * is chosen only when the BBSkipIntro preference isn't 1 and the system passes the
 * osVersionForVideo check. Choosing it sets BBSkipIntro to 1, so later launches go straight to the
 * menu.
 */
using UnityEngine;

public class BBLoadScenePicker : MonoBehaviour
{
	public GameObject mainMenuLoader;
	public GameObject introLoader;
	public int osVersionForVideo;
	
	void OnEnable()
	{
		if( PlayerPrefs.GetInt( "BBSkipIntro", 0 ) == 1 )
		{
			Debug.Log( "VideoPlayer: skip intro: skipping" );
			Instantiate( mainMenuLoader );
			return;
		}
		// On iPhone the same choice is made a moment later, in loadiOS.
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			Invoke( "loadiOS", 0.25f );
			return;
		}
		
		// Other platforms make the OS version check at once.
		if( !BBSystemHelper.systemIsHigherThan( osVersionForVideo ) )
		{
			Debug.Log( "VideoPlayer: skip intro: OS is too low for video, skipping" );
			Instantiate( mainMenuLoader );
			return;
		}
		Debug.Log( "VideoPlayer: should skip intro? pref:" + PlayerPrefs.GetInt( "BBSkipIntro", 0 ) );
		if( PlayerPrefs.GetInt( "BBSkipIntro", 0 ) != 1 )
		{
			PlayerPrefs.SetInt( "BBSkipIntro", 1 );
			Instantiate( introLoader );
		}
		else
		{
			Debug.Log( "VideoPlayer: skip intro:skipping" );
			Instantiate( mainMenuLoader );
		}
	}
	
	public void loadiOS()
	{
		if( !BBSystemHelper.systemIsHigherThan( osVersionForVideo ) )
		{
			loadMainMenu();
			return;
		}
		PlayerPrefs.SetInt( "BBSkipIntro", 1 );
		Instantiate( introLoader );
	}
	
	public void loadMainMenu()
	{
		Debug.Log( "VideoPlayer: loadMainMenu" );
		Instantiate( mainMenuLoader );
	}
}
