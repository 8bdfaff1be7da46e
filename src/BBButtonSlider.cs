/*
 * Slides the page's button groups on and off screen in response to notifications. Start records
 * where each group was placed as its showing position, puts its parking position movementDistance
 * above (top and cheat) or below (bottom), and moves the groups there, so they begin hidden. Show,
 * hide and toggle requests start the doShow or doHide coroutine, which moves the groups toward
 * their targets over duration seconds while the page marker moves the other way. The areShowing
 * flag decides which coroutine may start.
 */
using UnityEngine;
using System.Collections;

public class BBButtonSlider : MonoBehaviour
{
	public GameObject topButtons = null;
	public GameObject cheatButtons = null;
	public GameObject bottomButtons = null;
	public GameObject bottomButtonsNonGame = null;
	public GameObject pageMarker = null;
	public float duration = 0.5f;
	public float movementDistance = 150.0f;
	
	/// <summary>
	/// The showing positions come from where the groups sit when Start runs, and the parking
	/// positions are offsets from them, so moving a group in the scene moves both.
	/// </summary>
	private Vector3 topShowingPosition = Vector3.zero;
	private Vector3 bottomShowingPosition = Vector3.zero;
	private Vector3 cheatShowingPosition = Vector3.zero;
	private Vector3 topParkingPosition = Vector3.zero;
	private Vector3 bottomParkingPosition = Vector3.zero;
	private Vector3 cheatParkingPosition = Vector3.zero;
	// Use this for initialization
	void Start()
	{
		topShowingPosition = topButtons.transform.position;
		bottomShowingPosition = bottomButtons.transform.position;
		cheatShowingPosition = cheatButtons.transform.position;
		
		topParkingPosition = topShowingPosition;
		topParkingPosition.y += movementDistance;
		topButtons.transform.position = topParkingPosition;
		
		cheatParkingPosition = cheatShowingPosition;
		cheatParkingPosition.y += movementDistance;
		cheatButtons.transform.position = cheatParkingPosition;
		
		bottomParkingPosition = bottomShowingPosition;
		bottomParkingPosition.y -= movementDistance;
		bottomButtons.transform.position = bottomParkingPosition;
		// The non-game bottom group has no positions of its own: it parks and shows at the same
		// spots as bottomButtons.
		bottomButtonsNonGame.transform.position = bottomParkingPosition;
		
		// BroadcastMessage reaches each group and all of its children after the move;
		// DontRequireReceiver keeps a child without an updateMe method from raising an error.
		bottomButtonsNonGame.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
		bottomButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
		topButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
		cheatButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
		
		BBNotificationServer.instance.addObserver( gameObject, "BBHidePageButtons" );
		BBNotificationServer.instance.addObserver( gameObject, "BBShowPageButtons" );
		BBNotificationServer.instance.addObserver( gameObject, "BBTogglePageButtons" );
	}
	
	public void BBTogglePageButtons()
	{
		toggle();
	}
	
	public void BBShowPageButtons()
	{
		// A show request is ignored while the touch controller reports a popup, so the buttons
		// don't slide in over it; hide requests have no such check.
		if( !BBTouchController.instance.hasPopup )
		startShow();
	}
	
	public void BBHidePageButtons()
	{
		startHide();
	}
	
	/// <summary>
	/// When true, only the non-game bottom group moves, and the top, cheat and bottom groups stay
	/// parked.
	/// </summary>
	public bool nonGameBook = false;
	/// <summary>
	/// Changes only when a coroutine reaches its end, so while one is running it still holds the
	/// old value.
	/// </summary>
	private bool areShowing = false;
	
	public void startShow()
	{
		if( areShowing )
		return;
		StartCoroutine( doShow() );
	}
	
	public void startHide()
	{
		if( !areShowing )
		return;
		StartCoroutine( doHide() );
	}
	
	public void toggle()
	{
		// Hiding is always allowed; showing again still honours the popup check.
		if( areShowing )
		startHide();
		else if( !BBTouchController.instance.hasPopup )
		startShow();
	}
	
	IEnumerator doShow()
	{
		float fStartTime = Time.time;
		float fLerpLength = duration;
		// The factor is elapsed time over duration; with duration 0.5, a frame 0.25 s in gives
		// 0.5. The loop test runs before the factor is recomputed, so the last pass uses a value
		// above 1.
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			if( nonGameBook )
			{
				// Each frame moves from the current position by the fraction fCurrLerp of the
				// distance left, so the motion eases out. Vector3.Lerp clamps the factor to 1, so
				// the last pass lands exactly on the target.
				bottomButtonsNonGame.transform.position = Vector3.Lerp( bottomButtonsNonGame.transform.position, bottomShowingPosition, fCurrLerp );
				bottomButtonsNonGame.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				cheatButtons.transform.position = Vector3.Lerp( cheatButtons.transform.position, cheatShowingPosition, fCurrLerp );
				cheatButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
				
				topButtons.transform.position = Vector3.Lerp( topButtons.transform.position, topShowingPosition, fCurrLerp );
				topButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
				
				bottomButtons.transform.position = Vector3.Lerp( bottomButtons.transform.position, bottomShowingPosition, fCurrLerp );
				bottomButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
			}
			
			// The marker heads to bottomParkingPosition while the buttons show and back to
			// bottomShowingPosition when they hide, in both game and non-game modes.
			pageMarker.transform.position = Vector3.Lerp( pageMarker.transform.position, bottomParkingPosition, fCurrLerp );
			yield return null;
		}
		areShowing = true;
	}
	
	IEnumerator doHide()
	{
		float fStartTime = Time.time;
		float fLerpLength = duration;
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			if( nonGameBook )
			{
				bottomButtonsNonGame.transform.position = Vector3.Lerp( bottomButtonsNonGame.transform.position, bottomParkingPosition, fCurrLerp );
				bottomButtonsNonGame.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				cheatButtons.transform.position = Vector3.Lerp( cheatButtons.transform.position, cheatParkingPosition, fCurrLerp );
				cheatButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
				
				topButtons.transform.position = Vector3.Lerp( topButtons.transform.position, topParkingPosition, fCurrLerp );
				topButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
				
				bottomButtons.transform.position = Vector3.Lerp( bottomButtons.transform.position, bottomParkingPosition, fCurrLerp );
				bottomButtons.BroadcastMessage( "updateMe", SendMessageOptions.DontRequireReceiver );
			}
			
			pageMarker.transform.position = Vector3.Lerp( pageMarker.transform.position, bottomShowingPosition, fCurrLerp );
			yield return null;
		}
		areShowing = false;
	}
}
