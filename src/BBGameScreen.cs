/*
 * Static wrappers over Unity's Screen API for resolutions, cursor, size, DPI, full screen,
 * autorotation, orientation and sleep timeout, so other code calls, for example,
 * BBGameScreen.Width() instead of Screen. As a component, it also has an instance SetResolution
 * that applies the current size and full-screen state again and reloads the scene.
 */
using UnityEngine;

public class BBGameScreen : MonoBehaviour
{
	public bool isStartup = false;
	static bool _isStartup = false;
	static bool _isFullScreen = false;
	private static Resolution _fullRes;
	private static Resolution _windowRes;
	
	public static Resolution[] Resolutions( )
	{
		return Screen.resolutions;
	}
	
	public static Resolution CurrentResolution( )
	{
		return Screen.currentResolution;
	}
	
	public static void ShowCursor( )
	{
		Screen.showCursor =  true;
	}
	
	public static void HideCursor( )
	{
		Screen.showCursor = false;
	}
	
	public static bool isCursorVisible( )
	{
		return Screen.showCursor;
	}
	
	public static void LockCursor( )
	{
		Screen.lockCursor = true;
	}
	
	public static void UnlockCursor( )
	{
		Screen.lockCursor = false;
	}
	
	public static bool isCursorLocked( )
	{
		return Screen.lockCursor;
	}
	
	/// <summary>
	/// Current size in pixels; the navigation strip uses Width to place its tap zones.
	/// </summary>
	public static int Width( )
	{
		return Screen.width;
	}
	
	public static int Height( )
	{
		return Screen.height;
	}

	public static float DPI()
	{
		return Screen.dpi;
	}
	
	public static void SetFullscreen(bool fs)
	{
		Screen.fullScreen = fs;
	}
	
	public static bool isFullscreen()
	{
		return Screen.fullScreen;
	}
	
	public static void SetAutorotateToPortrait(bool auto)
	{
		Screen.autorotateToPortrait = auto;
	}
	
	public static bool isAutorotateToPortrait()
	{
		return Screen.autorotateToPortrait;
	}
	
	public static void SetAutorotateToPortraitUpsideDown(bool auto)
	{
		Screen.autorotateToPortraitUpsideDown = auto;
	}
	
	public static bool isAutorotateToPortraitUpsideDown()
	{
		return Screen.autorotateToPortraitUpsideDown;
	}
	
	public static void SetAutorotateToLandscapeLeft(bool auto)
	{
		Screen.autorotateToLandscapeLeft = auto;
	}
	
	public static bool isAutorotateToLandscapeLeft()
	{
		return Screen.autorotateToLandscapeLeft;
	}
	
	public static void SetAutorotateToLandscapeRight(bool auto)
	{
		Screen.autorotateToLandscapeRight = auto;
	}
	
	public static bool isAutorotateToLandscapeRight()
	{
		return Screen.autorotateToLandscapeRight;
	}
	
	public static void SetOrientation(ScreenOrientation or)
	{
		Screen.orientation = or;
	}
	
	public static ScreenOrientation GetOrientation()
	{
		return Screen.orientation;
	}
	
	public static void SetSleepTimeout(int time)
	{
		Screen.sleepTimeout = time;
	}
	
	public static int GetSleepTimeout()
	{
		return Screen.sleepTimeout;
	}
	
	/// <summary>
	/// rate is passed as the preferred refresh rate, where 0 leaves the choice to the platform.
	/// </summary>
	public static void SetResolution(int w, int h, bool fs, int rate = 0)
	{
		Screen.SetResolution(w, h, fs, rate);
	}

	void Awake()
	{
	}
	
	void LateUpdate()
	{
	}
	
	/// <summary>
	/// Applies the current width, height and full-screen state again, then reloads the active scene
	/// by name so everything in it restarts under those settings.
	/// </summary>
	public void SetResolution()
	{
		Screen.SetResolution( Width(), Height(), Screen.fullScreen );
		Application.LoadLevel( Application.loadedLevelName );
	}
}
