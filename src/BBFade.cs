/*
 * Fades the renderer's material colour from startColor to endColor over fadeDuration seconds. It
 * starts through startFade, or fadeDelay seconds after Start when fadeOnStart is set. With
 * destroyAfterFade set, it then broadcasts deleteSprite to the object and its children and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class BBFade : MonoBehaviour
{
	public bool fadeOnStart = false;
	public Color startColor = Color.grey;
	public Color endColor = Color.grey;
	public float fadeDuration = 1.0f;
	public float fadeDelay = 1.0f;
	public bool destroyAfterFade = true;
	// Use this for initialization
	void Start()
	{
		if( fadeOnStart )
		{
			Invoke( "startFade", fadeDelay );
		}
	}
	
	public void startFade()
	{
		StartCoroutine( doFade( fadeDuration ) );
	}
	
	IEnumerator doFade( float duration )
	{
		float fStartTime = Time.time;
		float fLerpLength = duration;
		
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		
		renderer.material.color = startColor;
		
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			renderer.material.color = Color.Lerp( startColor, endColor, fCurrLerp );
			yield return null;
		}
		if( destroyAfterFade )
		{
			gameObject.BroadcastMessage( "deleteSprite", SendMessageOptions.DontRequireReceiver );
			Destroy( gameObject );
		}
	}
}
