/*
 * Turns touches on a full-width strip into page navigation notifications. Start stretches the
 * object's x scale to the visible width of the orthographic main camera. singleTouch records where
 * a touch began. On later events for the same touch, it posts a swipe notification once the finger
 * has moved more than 40 pixels, or on release posts a flip or toggle depending on which part of
 * the screen was tapped.
 */
using UnityEngine;

public class BBCenterNavButton : BBTouchable
{
	public GameObject target = null;
	public bool playCheckboxSound = false;
	
	public string touchMessageUp = "doTouchUp";
	public string touchMessageDown = "doTouchDown";
	public bool playButtonSound = true;
	
	private int thisTouchID = -1;
	private int swipeTouchID = -1;
	private Vector2 touchDown;

	// Use this for initialization
	void Start()
	{
		// World units per pixel are the ortho size over half the screen height. For example, ortho
		// size 5 on a 1920x1080 screen gives 1920 * 5 / 540, about 17.8.
		float orthoSize = Camera.mainCamera.orthographicSize;
		float height = Screen.height;
		height = height / 2.0f;
		float ratio = orthoSize / height;
		float width = Screen.width;
		width = width * ratio;
		
		Vector3 scale = gameObject.transform.localScale;
		scale.x = width;
		transform.localScale = scale;
		
		if( gameObject.collider == null )
		{
			print( "NO COLLIDER FOR BUTTON: " + name );
		}
		
		if( movementObject == null )
		{
			movementObject = gameObject;
		}
		if( target == null )
		{
			target = gameObject;
		}
		gameObject.tag = "touchable";
	}
	
	public override void singleTouch( BBTouchEvent touch )
	{
		if( touch.touchedObject != gameObject )
		return;
		// The first event for a new touch index only stores its start point; comparisons begin
		// with the next event.
		if( thisTouchID != touch.touchIndex )
		{
			touchDown = touch.screenPosition;
			thisTouchID = touch.touchIndex;
			return;
		}
		float deltaX = touchDown.x - touch.screenPosition.x;
		float deltaY = touchDown.y - touch.screenPosition.y;
		// Vertical movement wins when both axes pass 40 pixels. Up and down both toggle the
		// buttons; a leftward drag flips forward and a rightward one backward.
		if( Mathf.Abs( deltaY ) > 40.0f )
		{
			if( deltaY < 0.0f )
			swipeUp( thisTouchID );
			else
			swipeDown( thisTouchID );
		}
		else if( Mathf.Abs( deltaX ) > 40.0f )
		{
			if( deltaX < 0.0f )
			swipeRight( thisTouchID );
			else
			swipeLeft( thisTouchID );
		}
		else if( touch.phase == TouchPhase.Ended )
		{
			// A touch that has already fired a swipe ends without a tap action.
			if( swipeTouchID == thisTouchID )
			{
				thisTouchID = -1;
				return;
			}
			thisTouchID = -1;

			// Taps in the left quarter flip back, in the right quarter flip forward, and anywhere
			// between toggle the buttons; on a 1024-wide screen the edges fall at 256 and 768.
			if( touch.screenPosition.x < BBGameScreen.Width() / 4.0f )
			{
				BBNotificationServer.instance.postNotification( "BBFlipBackward" );
			}
			else if( touch.screenPosition.x > BBGameScreen.Width() - BBGameScreen.Width() / 4.0f )
			{
				BBNotificationServer.instance.postNotification( "BBFlipForward" );
			}
			else
			{
				BBNotificationServer.instance.postNotification( "BBTogglePageButtons" );
			}
		}
	}
	
	private void swipeDown( int theTouchID )
	{
		// swipeTouchID lets each touch fire at most one swipe, however many of its events pass the
		// threshold.
		if( swipeTouchID == theTouchID )
		return;
		swipeTouchID = theTouchID;
		BBNotificationServer.instance.postNotification( "BBTogglePageButtons" );
	}
	private void swipeUp( int theTouchID )
	{
		if( swipeTouchID == theTouchID )
		return;
		swipeTouchID = theTouchID;
		BBNotificationServer.instance.postNotification( "BBTogglePageButtons" );
	}
	
	private void swipeLeft( int theTouchID )
	{
		if( swipeTouchID == theTouchID )
		return;
		swipeTouchID = theTouchID;
		BBNotificationServer.instance.postNotification( "BBFlipForward" );
	}
	private void swipeRight( int theTouchID )
	{
		if( swipeTouchID == theTouchID )
		return;
		swipeTouchID = theTouchID;
		BBNotificationServer.instance.postNotification( "BBFlipBackward" );
	}
}
