/*
 * Fades a TextMesh in. Start sets the alpha of the font's material to 0 and schedules startFade
 * after fadeDelay, and its coroutine raises alpha to 1 over fadeTime seconds, with Mathf.Lerp
 * clamping the last step at 1. The colour is set on the font's material, so the change shows
 * wherever that material is used.
 */
using UnityEngine;
using System.Collections;

public class BBFadeIn : MonoBehaviour
{
	public float fadeTime = 1.0f;
	public float fadeDelay = 1.0f;
	public float animFPS = 30.0f; 
	private TextMesh theText;
	
	// Use this for initialization
	void Start()
	{
		theText = GetComponent(typeof(TextMesh)) as TextMesh;
		Color color = theText.font.material.color;
		color.a = 0.0f;
		theText.font.material.color = color;
		
		Invoke( "startFade", fadeDelay );		
	}
	
	public void startFade()
	{
		StartCoroutine( doFade() );
	}
	
	IEnumerator doFade()
	{
		float fStartTime = Time.time;
		float fLerpLength = fadeTime;
		
		float fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
		
		Color currentColor = theText.font.material.color;
		currentColor.a = 0.0f;
		
		while( fCurrLerp <= 1.0f )
		{
			fCurrLerp = ( Time.time - fStartTime ) / fLerpLength;
			currentColor.a = Mathf.Lerp( 0.0f, 1.0f, fCurrLerp );
			theText.font.material.color = currentColor;
			yield return null;
		}
	}
}
