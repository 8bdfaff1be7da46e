/*
 * On touch-up, picks a clip by the story link type of this object's BBStoryLinkAction and asks the
 * "SoundFX" object to play it; without that component nothing plays.
 */
using UnityEngine;

public class BBLinkButtonSoundAction : MonoBehaviour
{
	public AudioClip linkSound;
	public AudioClip combatSound;
	public AudioClip skillSound;
	public AudioClip rollSound;
	public AudioClip tradeSound;
	
	void doTouchUp()
	{
		BBStoryLinkAction linkPointer = (BBStoryLinkAction)gameObject.GetComponent(typeof(BBStoryLinkAction));
		if(linkPointer == null)
			return;
		
		if(linkPointer.storyLink.type == BBLinkType.COMBAT)
		{
			playSound (combatSound);
		}
		else if(linkPointer.storyLink.type == BBLinkType.ROLL)
		{
			playSound (rollSound);
		}
		else if(linkPointer.storyLink.type == BBLinkType.SKILL)
		{
			playSound (skillSound);
		}
		else if(linkPointer.storyLink.type == BBLinkType.STAT)
		{
			// STAT links share the roll clip, and any type not listed gets linkSound.
			playSound (rollSound);
		}
		else if(linkPointer.storyLink.type == BBLinkType.TRADE)
		{
			playSound (tradeSound);
		}
		else
		{
			playSound (linkSound);
		}
	}
	
	public void playSound(AudioClip clip)
	{
		GameObject soundManager = GameObject.Find("SoundFX");
		// Nothing plays when no object named SoundFX exists.
		if(soundManager != null)
		{
			soundManager.SendMessage("playClip", clip, SendMessageOptions.DontRequireReceiver);
		}
	}
}
