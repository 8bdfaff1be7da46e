/*
 * On click, plays clip through the "SoundFX" object; when no clip is set it posts
 * soundNotification instead and plays nothing itself.
 */
using System;
using UnityEngine;

public class BBPlaySoundAction : MonoBehaviour
{
	public String soundNotification = "BBPlayBoxCheck";
	public AudioClip clip;

	void OnClick()
	{
		
		if(clip == null)
		{
			BBNotificationServer.instance.postNotification(soundNotification);
			return;
		}
		
		GameObject soundManager = GameObject.Find("SoundFX");
		if(soundManager != null)
		{
			soundManager.SendMessage("playClip", clip, SendMessageOptions.DontRequireReceiver);
		}
	}
}
