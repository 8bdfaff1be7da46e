/*
 * Keeps the screen-dependent layout state and drives every registered orientation animation when
 * the screen changes. A layout pass runs at startup and again whenever LateUpdate sees
 * Screen.width differ from the width saved at the last pass. Each pass rereads the screen size,
 * picks a config entry, derives the resolution mode and atlas choice, and refreshes the font
 * controller's dynamic flag. It then runs orientationWillChange, moveToLerp(1) and
 * orientationDidChange on each mover in that order. Other components read the static screen size
 * and the instance's isLandscape, isTablet, aspectScale and resolutionMode, so these are updated
 * before any mover runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBOrientationController : MonoBehaviour {
	
	/// <summary>
	/// Animations added through registerMover; each layout pass walks this list in registration
	/// order.
	/// </summary>
	private List<BBOrientationAnimation> movers = new List<BBOrientationAnimation>();
	public float rotationDuration = 0.5f;
	public List<BBAtlasSet> atlasSets = new List<BBAtlasSet>();
	public float aspectScale = 1f;
	public float maxInlineImageWidth = 300f;
	public float maxInlineImageHeight = 400f;
	
	/// <summary>
	/// Screen width as of the last layout pass. LateUpdate compares the live width against it, so a
	/// change in height alone starts no pass.
	/// </summary>
	private float savedScreenWidth;											
	
	/// <summary>
	/// Device orientation recorded at startup and at each layout pass; restoreOrientation compares
	/// it with the live reading.
	/// </summary>
	private DeviceOrientation orientation; 

	public OrientationResolution resolutionMode;
	
	public bool doubleColumn;
	public bool HDAtlases;
	public bool isTablet;
	public bool isLandscape;
	
	/// <summary>
	/// Static so animations can read the screen size without going through the instance. These
	/// starting values hold until Awake copies the real screen.
	/// </summary>
	public static float screenWidth = 768f;
	public static float screenHeight = 1024f;
	
	/// <summary>
	/// Hashtables read from the "aspectSetConfig" key, reloaded whenever the config update
	/// notification arrives.
	/// </summary>
	private ArrayList aspectConfigList;
	/// <summary>
	/// The config entry chosen by calculateAspectScale; calculateResolutionMode and
	/// setInitialFontSize read its "rez" and "fontSize" keys.
	/// </summary>
	public Hashtable currentRezSet; 

	/// <summary>
	/// Guards Awake, since the instance getter may call it before Unity does.
	/// </summary>
	bool hasStartedUp;

	
	private static BBOrientationController sharedInstance;
	/// <summary>
	/// Finds the controller in the scene on first access and runs its Awake early. Callers that
	/// touch the instance before Unity's own Awake therefore still see loaded config and computed
	/// scale. Logs and returns null when no controller exists.
	/// </summary>
	public static BBOrientationController instance {
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBOrientationController)) as BBOrientationController;
				if(sharedInstance != null){
					sharedInstance.Awake ();
				}
				if(sharedInstance == null){
					Debug.Log ("Could not locate a BBOrientationController object. " +
						"You have to have exactly one BBOrientationController in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	/// <summary>
	/// Order matters here. The config must load before calculateAspectScale walks it, and that call
	/// sets currentRezSet, which the resolution mode and initial font size read. It also sets
	/// isTablet, which setPlatformSpecificRotation needs to choose the allowed rotations.
	/// </summary>
	public void Awake(){
		if (hasStartedUp) {	
			return;
		}	
		hasStartedUp = true;
		screenWidth = Screen.width;
		screenHeight = Screen.height;
				
		savedScreenWidth = Screen.width;
		orientation = Input.deviceOrientation;
		
		BBNotificationServer.instance.addObserver(gameObject , "BBConfigDidUpdate");
		loadConfig();
		calculateAspectScale();
		calculateResolutionMode();
		setAtlasResolutions();
		BBFontController.instance.updateDynamicFlag();
		setInitialFontSize();
		setPlatformSpecificRotation();
	}
	
	public void setAutorotate(){
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// After a pause or scene load, if the device has turned since it was recorded, forces the
	/// screen to the device's current orientation and re-enables autorotation a quarter second
	/// later. Flat or unknown orientations set no orientation but still schedule autorotation.
	/// </summary>
	public void restoreOrientation(){
		if(Input.deviceOrientation == orientation){
			return;
		}
		Debug.Log ("post-pause orientation mismatch");
		Debug.Log ("device orientation as reported: " + Input.deviceOrientation);
		Debug.Log ("device orientation as recorded: " + orientation);
		orientation = Input.deviceOrientation;
		Invoke ("setAutorotate", 0.25f);
		if(Input.deviceOrientation == DeviceOrientation.Portrait){
			Screen.orientation = ScreenOrientation.Portrait;		
			return;
		}
		if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown){
			Screen.orientation = ScreenOrientation.PortraitUpsideDown;	
			return;	
		}
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft){
			Screen.orientation = ScreenOrientation.LandscapeLeft;	
			return;	
		}
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight){
			Screen.orientation = ScreenOrientation.LandscapeRight;
			return;
		}
	}
	
	
	/// <summary>
	/// On Android, and on non-tablets elsewhere, locks the screen to portrait and allows only the
	/// two portrait rotations; tablets off Android may rotate to all four.
	/// </summary>
	public void setPlatformSpecificRotation(){
		if(Application.platform == RuntimePlatform.Android){
			Screen.orientation = ScreenOrientation.Portrait;	
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			return;
		}
		
		Screen.autorotateToPortrait = true;
		Screen.autorotateToPortraitUpsideDown = true;
		if(isTablet){
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
		}
		else{
			Screen.orientation = ScreenOrientation.Portrait;	
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		}
	}
	
	/// <summary>
	/// Seeds the stored font size from the chosen config entry only on first run; a saved value is
	/// never overwritten.
	/// </summary>
	public void setInitialFontSize(){
		if(PlayerPrefs.HasKey("BBFontSize")){
			return;
		}
		float targetSize = BBSystemHelper.floatFromHashObject(currentRezSet["fontSize"]);
		PlayerPrefs.SetFloat("BBFontSize",targetSize);	
	}
	
	/// <summary>
	/// Only reloads the list; the new values take effect at the next layout pass.
	/// </summary>
	public void BBConfigDidUpdate(){
		loadConfig();
	}
	
	public void loadConfig(){
		aspectConfigList = BBConfigManager.instance.arrayListForKey("aspectSetConfig");
	}
	
	private void setAtlasResolutions(){
		if(HDAtlases){
			foreach (BBAtlasSet aSet in atlasSets) {
				aSet.referenceAtlas.replacement = aSet.mediumRezAtlas;
			}
			return;
		}
		
		foreach (BBAtlasSet aSet in atlasSets) {
				aSet.referenceAtlas.replacement = aSet.highRezAtlas;
		}
	}
	
	
	/// <summary>
	/// Walks the config in list order. An exact width and height match wins. An entry at least as
	/// large as the screen stops the search and leaves the previous entry's values in place; the
	/// first entry has none before it, so it is recorded. Any other entry is recorded as it goes,
	/// so the last smaller entry becomes the fallback.
	/// </summary>
	private void calculateAspectScale(){

		int width = Screen.width;
		int height = Screen.height;
		//check to see if its landscape
		//this is a convenience.
		if(width > height){
			isLandscape = true;
		}
		else{
			isLandscape = false;
		}
		
		// For example, take entries 320x480, 640x960 and 768x1024 with a 700x1000 screen. The
		// first entry is recorded, the second is recorded as smaller, and the third is at least as
		// large, so the search stops and 640x960 stays.
		foreach (Hashtable set in aspectConfigList) {
			int y = BBSystemHelper.intFromHashObject(set["y"]);
			int x = BBSystemHelper.intFromHashObject(set["x"]);
			if(x == width && y == height){
				aspectScale = BBSystemHelper.floatFromHashObject(set["scale"]);
				doubleColumn = BBSystemHelper.boolFromHashObject(set["twoColumn"]);
				maxInlineImageWidth = BBSystemHelper.floatFromHashObject(set["maxImageWidth"]);
			  maxInlineImageHeight = BBSystemHelper.floatFromHashObject(set["maxImageHeight"]);
				if(Application.platform == RuntimePlatform.Android){
						doubleColumn = false;
				}
				if((set["tablet"] as string)  == "YES" && Application.platform == RuntimePlatform.IPhonePlayer){
					isTablet = true;
				}
				else{
					isTablet = false;
				}
				// In the macOS editor, an exact-match tablet entry also sets isTablet; the
				// fallback path below checks only the iPhone player.
				if((set["tablet"] as string)  == "YES" && Application.platform == RuntimePlatform.OSXEditor){
					isTablet = true;
				}

				
				currentRezSet = set;
			 	return;
			}
			 
			
			//default to the size at or above our screen
			if(x >= width && y >= height && set != aspectConfigList[0]){
				Debug.Log ("FOUND IT! (the last one)");
		
				return;
			}
			
			//record the rez set anyway:
			currentRezSet = set;
			if((set["tablet"] as string)  == "YES" && Application.platform == RuntimePlatform.IPhonePlayer){
				isTablet = true;
			}
			else{
				isTablet = false;
			}
			
			aspectScale = BBSystemHelper.floatFromHashObject(set["scale"]);
			doubleColumn = BBSystemHelper.boolFromHashObject(set["twoColumn"]);
			
			maxInlineImageWidth = BBSystemHelper.floatFromHashObject(set["maxImageWidth"]);
			maxInlineImageHeight = BBSystemHelper.floatFromHashObject(set["maxImageHeight"]);
			if(Application.platform == RuntimePlatform.Android){
					doubleColumn = false;
			}
		}

	}
	
	/// <summary>
	/// Maps the entry's "rez" string to a mode; a missing or unrecognised value falls back to
	/// Standard.
	/// </summary>
	public void calculateResolutionMode(){
		string rez = currentRezSet["rez"] as string;
		if(rez == "SD"){
			resolutionMode = OrientationResolution.Standard;
			return;
		}
		if(rez == "LOW"){
			resolutionMode = OrientationResolution.Low;
			return;
		}
		if(rez == "HD"){ 
			resolutionMode = OrientationResolution.High;
			return;
		}
		resolutionMode = OrientationResolution.Standard;
	}
	
	//MOVERS
	
	public static void registerMover(BBOrientationAnimation aMover){
		// Goes through the getter, so registering can locate and initialise the controller; with
		// no controller the mover is dropped.
		if(instance != null){
			instance.movers.Add(aMover);
		}
	}
	
	public static void deregisterMover(BBOrientationAnimation aMover){
		// Checks the cached field rather than the getter, so deregistering never searches the
		// scene or starts up a controller.
		if(sharedInstance == null){
			return;
		}
		instance.movers.Remove(aMover);
	}
	
	/// <summary>
	/// Coroutine that eases all movers over duration seconds, passing each frame the elapsed
	/// fraction, then calls orientationDidChange on each. The loop exits only once the fraction
	/// exceeds 1, so the last moveToLerp can receive a value slightly above 1.
	/// </summary>
	IEnumerator moveTo(float duration){

		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = (Time.time - fStartTime)/ fLerpLength;	
		while (fCurrLerp <=1) {			
			fCurrLerp = (Time.time - fStartTime)/ fLerpLength;
			foreach (BBOrientationAnimation mover in movers) {
				mover.moveToLerp (fCurrLerp);
			}
			yield return null;
		}
		foreach (BBOrientationAnimation mover in movers) {
			mover.orientationDidChange ();
		}
	}
	
	/// <summary>
	/// Repeats the scale, resolution and atlas steps of Awake with the screen as it stands at
	/// Start, then defers the first full layout pass by a short Invoke.
	/// </summary>
	void Start(){
		savedScreenWidth = Screen.width;
		orientation = Input.deviceOrientation;
		calculateAspectScale();
		calculateResolutionMode();
		setAtlasResolutions();
		BBFontController.instance.updateDynamicFlag();	
		Invoke ("startupOrientation",0.01f);
	}
	
	/// <summary>
	/// After a scene loads, realigns the screen with the device, then runs a full layout pass on
	/// the next frame.
	/// </summary>
	void OnLevelWasLoaded(int level){

		
		restoreOrientation();
		BBAnimationHelper.playOnNextFrame(this, delegate() {
			startupOrientation();
		});
	}
	
	public bool orientationIsPortrait(DeviceOrientation orientation){
		if(orientation == DeviceOrientation.Portrait){
			return true;
		}
		if(orientation == DeviceOrientation.PortraitUpsideDown){
			return true;	
		}
		return false;
	}
	
	public bool orientationIsLandscape(DeviceOrientation orientation){
		if(orientation == DeviceOrientation.LandscapeLeft){
			return true;	
		}
		if(orientation == DeviceOrientation.LandscapeRight){
			return true;	
		}
		return false;
	}
	
	public bool orientationIsFlat(DeviceOrientation orientation){
		if(orientation == DeviceOrientation.FaceDown){
			return true;	
		}
		if(orientation == DeviceOrientation.FaceUp){
			return true;	
		}
		return false;
	}
	
	/// <summary>
	/// A width change is taken as a rotation or resize. It triggers one full pass, which saves the
	/// new width, so the pass runs once per change.
	/// </summary>
	void LateUpdate(){
		if(savedScreenWidth != Screen.width){
			orientationWillChange();
		}
	}
	public void startupOrientation(){
		orientationWillChange();
	}
	
	private void calculateScreenSize(){
		screenWidth = Screen.width;
		screenHeight = Screen.height;

		orientation = Input.deviceOrientation;
	}
								
	/// <summary>
	/// Applies the new layout at once: each mover captures its start state, jumps to lerp 1 and
	/// finishes. The screen size is refreshed first because calculateAspectScale and every mover
	/// read it.
	/// </summary>
	void orientationWillChange(){

		calculateScreenSize();
		// Saved before any mover runs, so LateUpdate does not start another pass for this width.
		savedScreenWidth = screenWidth;
		calculateAspectScale();
		calculateResolutionMode();
		setAtlasResolutions();
		BBFontController.instance.updateDynamicFlag();
		foreach (BBOrientationAnimation mover in movers) {
			mover.orientationWillChange();
			mover.moveToLerp(1f);
			mover.orientationDidChange();
		}
	}
	
	
	
}
