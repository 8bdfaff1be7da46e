/*
 * Loops forever. Each round waits 0.75 to 13.75 seconds, plays the thunder sound at a pitch from
 * 0.5 to 1.5 and flashes the image effect on for single frames. It flashes once, waits six frames,
 * flashes again, then flashes a third time after up to 0.2 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BBLightningEffect : MonoBehaviour
{
	public ImageEffectBase effect;
	public AudioSource thunder;

	void Start()
	{
		StartCoroutine( "boomCrash" );
	}
	
	IEnumerator boomCrash()
	{
		while( true )
		{
			yield return new WaitForSeconds( 0.75f + Random.value * 13.0f );
			thunder.pitch = 0.5f + Random.value;
			thunder.Play();
			effect.enabled = true;
			yield return null;
			effect.enabled = false;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			effect.enabled = true;
			yield return null;
			effect.enabled = false;
			
			yield return new WaitForSeconds( Random.value * 0.2f );
			effect.enabled = true;
			yield return null;
			effect.enabled = false;
		}
	}
}
