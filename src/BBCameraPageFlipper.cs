/*
 * Animates a page turn by sliding a page-cell object across the screen while a camera's viewport
 * narrows or widens to follow it. setup, run from Start, works out a viewport rect that matches
 * the page's aspect, remembers the camera's local position and hides the cells. reset puts that
 * rect and position back on the camera. flipForward moves the cell right to left and flipBackward
 * left to right, each over duration seconds, and each leaves the camera as the animation ended, so
 * reset is what brings back the centred view. The second cell replaces the first when it is
 * assigned and the BBSkinMode preference is 1.
 */
using UnityEngine;
using System.Collections;

public class BBCameraPageFlipper : MonoBehaviour
{
	public Camera pageFlipCam;
	public GameObject pageCell = null;
	public GameObject pageCell2 = null;
	public float duration = 0.5f;
	public float animFPS = 30.0f; 
	public float pageWidth = 1024.0f;
	public float pageHeight = 768.0f;
	public float pageCellWidth = 200.0f;
	/// <summary>
	/// Filled by setup and applied only by reset.
	/// </summary>
	Rect resetRect;
	Vector3 resetPosition;
	
	// Use this for initialization
	void Start()
	{
		setup();
	}
	public void setup()
	{		
		if( pageFlipCam == null )
		{	
			pageFlipCam = (Camera)GetComponent(typeof(Camera));
		}
		
		// The page's width is taken at the camera's full pixel height and centred. For example, a
		// 1136x640 camera with a 1024x768 page gives width 853.3, percentWidth about 0.751 and x
		// about 0.124. On a 2048x1536 camera it gives percentWidth 1 and x 0.
		float cellHeight = pageFlipCam.pixelHeight;
		float aspect = pageWidth / pageHeight;
		float width = cellHeight * aspect;
		float percentWidth = width / pageFlipCam.pixelWidth;
		
		resetRect = pageFlipCam.rect;
		resetRect.width = percentWidth;
		resetRect.x = ( 1.0f - percentWidth ) / 2.0f;
		
		// Stored as a local position, and reset restores it as one.
		resetPosition = pageFlipCam.transform.localPosition;
		
		pageCell.SetActive( false );
		if( pageCell2 != null )
		{
			pageCell2.SetActive( false );
		}
	}
	
	public void reset()
	{
		pageFlipCam.rect = resetRect;
		pageFlipCam.transform.localPosition = resetPosition;
	}
	
	public void doFlipForward()
	{
		StartCoroutine( flipForward() );
	}
	
	public void doFlipBackward()
	{
		StartCoroutine( flipBackward() );
	}
	IEnumerator flipForward()
	{
		// Cell positions are local units from the screen centre: the cell starts pageCellWidth
		// past the right edge and ends pageCellWidth plus 100 past the left edge. With screen
		// width 1024 and pageCellWidth 200, it runs from 712 to -812.
		float startCell = Screen.width / 2.0f + pageCellWidth;
		float endCell = Screen.width / -2.0f - pageCellWidth - 100.0f;
		
		float fStartTime = Time.time;
		float fLerpLength = duration;
		
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		
		// Copies taken once and edited each frame; only width and the x position change, so the
		// rect's x, height and y, and the y and z position, stay as they were.
		Rect cameraRect = pageFlipCam.rect;
		Vector3 position = pageFlipCam.transform.localPosition;
		Vector3 pageCellPosition = new Vector3( startCell, 0.0f, 0.0f );
		
		GameObject objectToMove = pageCell;
		if( pageCell2 != null && PlayerPrefs.GetInt("BBSkinMode", 0) == 1 )
		{
			objectToMove = pageCell2;
		}

		objectToMove.transform.localPosition = pageCellPosition;
		objectToMove.SetActive( true );
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			
			pageCellPosition.x = Mathf.Lerp( startCell, endCell, fCurrLerp );
			objectToMove.transform.localPosition = pageCellPosition;

			// The viewport covers the screen left of the cell plus 50: at width 1024 with the cell
			// at 0, (0 + 512 + 50) / 1024 is about 0.549. While the cell is still far enough right
			// for this to reach 1, the full-width branch applies.
			float camWidth = ( pageCellPosition.x + Screen.width / 2.0f + 50.0f ) / Screen.width;
			if( camWidth < 1.0f )
			{
				cameraRect.width = camWidth;
				pageFlipCam.rect = cameraRect;
				// Moves the camera left by half the hidden part of the page so the narrowed view
				// keeps the page's left side: width 0.5 with pageWidth 1024 gives x = -512 + 256 =
				// -256.
				position.x = ( pageWidth / -2.0f ) + ( cameraRect.width * ( pageWidth / 2.0f ) );
				pageFlipCam.transform.localPosition = position;
			}
			else
			{
				cameraRect.width = 1.0f;
				pageFlipCam.rect = cameraRect;
				position.x = 0.0f;
				pageFlipCam.transform.localPosition = position;
			}
			
			yield return null;
		}
		objectToMove.SetActive( false );
	}
	IEnumerator flipBackward()
	{
		float endCell = Screen.width / 2.0f + pageCellWidth;
		float startCell = Screen.width / -2.0f - pageCellWidth - 100.0f;
		
		float fStartTime = Time.time;
		float fLerpLength = duration;
		
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		
		Rect cameraRect = pageFlipCam.rect;
		Vector3 position = pageFlipCam.transform.localPosition;
		Vector3 pageCellPosition = new Vector3( startCell, 0.0f, 0.0f );
		
		GameObject objectToMove = pageCell;
		if( pageCell2 != null && PlayerPrefs.GetInt("BBSkinMode", 0) == 1 )
		{
			objectToMove = pageCell2;
		}
		
		objectToMove.transform.localPosition = pageCellPosition;
		objectToMove.SetActive( true );
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			
			pageCellPosition.x = Mathf.Lerp( startCell, endCell, fCurrLerp );
			objectToMove.transform.localPosition = pageCellPosition;
			
			
			// Mirror of the forward case: the viewport covers the screen right of the cell, less
			// 50.
			float camWidth = ( Screen.width / 2.0f - pageCellPosition.x - 50.0f ) / Screen.width;
			if( camWidth < 1.0f )
			{
				cameraRect.width = camWidth;
				// Anchors the narrowed viewport to the right edge of the screen.
				cameraRect.x = 1.0f - camWidth;
				pageFlipCam.rect = cameraRect;
				// Keeps the page's right side in view: width 0.5 with pageWidth 1024 gives x = 512
				// - 256 = 256.
				position.x = ( pageWidth / 2.0f ) - ( cameraRect.width * ( pageWidth / 2.0f ) );
				pageFlipCam.transform.localPosition = position;
			}
			else
			{
				cameraRect.width = 1.0f;
				pageFlipCam.rect = cameraRect;
				position.x = 0.0f;
				pageFlipCam.transform.localPosition = position;
			}
			
			yield return null;
		}
		objectToMove.SetActive( false );
	}
}
