using UnityEngine;
using System.Collections;

/// <summary>
/// Fades an attached AudioSource to a target volume over fadeTime seconds.
/// </summary>
public class BBSoundFader : MonoBehaviour {
    public float fadeTime = 0.75f;
    public float playVolume = 0.65f;

    public void fadeIn() 
    {
        // A fade still running would go on setting the volume, and a fade-out would stop the sound.
        StopAllCoroutines();
        // Starts near silence rather than zero, then ramps up to playVolume.
        audio.volume = 0.001f;
        audio.Play();
        StartCoroutine(crossfade(playVolume));
    }
    public void fadeOut() 
    {
        StopAllCoroutines();
        StartCoroutine(crossfade(0f));
    }
    IEnumerator crossfade(float finalVolume) 
    {
        float fStartTime = Time.time;
        float fLerpLength = fadeTime;
        float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
        float startVolume = audio.volume;
        // Steps every 0.05 s; the last step can overshoot 1, and Mathf.Lerp clamps it to
        // finalVolume.
        while(fCurrLerp <= 1f) {
            fCurrLerp = (Time.time - fStartTime) / fLerpLength;
            audio.volume = Mathf.Lerp(startVolume, finalVolume, fCurrLerp);
            yield return new WaitForSeconds(0.05f);
        }
        // Only a fade to exactly zero stops playback; a new fade on the source stops this one.
        if(finalVolume == 0f) {
            audio.Stop();
        }
    }

}
