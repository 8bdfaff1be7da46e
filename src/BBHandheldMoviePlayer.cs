/*
 * After movieDelay seconds, forces landscape orientation and plays moviePath full screen, where
 * any input cancels it. loadScene is scheduled 0.3 seconds after the play call. It restores the
 * platform's rotation settings through the orientation controller and then loads sceneToLoad
 * asynchronously.
 */
using UnityEngine;

public class BBHandheldMoviePlayer : MonoBehaviour
{
	public string moviePath = "orlandesIntroGood480.320.mp4";
	public int sceneToLoad = 1;
	public float movieDelay = 3.0f;
	// Use this for initialization
	void Start()
	{
		Invoke( "doPlay", movieDelay );
	}
	
	private void setHorizontalOnly()
	{
		// A portrait orientation is first turned to the matching landscape one, then autorotation
		// to portrait is switched off.
		if(Screen.orientation == ScreenOrientation.Portrait)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		if(Screen.orientation == ScreenOrientation.PortraitUpsideDown)
			Screen.orientation = ScreenOrientation.LandscapeRight;

		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
	}

	void doPlay()
	{
		Debug.Log( "trying to play movie" );
		setHorizontalOnly();
		Handheld.PlayFullScreenMovie( moviePath, Color.black, FullScreenMovieControlMode.CancelOnInput );
		Invoke( "loadScene", 0.3f );
	}
	
	void loadScene()
	{
		Debug.Log( "movie is done playing:(" );
		BBOrientationController.instance.setPlatformSpecificRotation();
		
		Debug.Log( "trying to load scene" );
		Application.LoadLevelAsync( sceneToLoad );
	}
	
	public void fadeOutComplete()
	{
		Application.LoadLevelAsync( sceneToLoad );
	}
}
