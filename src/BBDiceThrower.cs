using UnityEngine;
using System.Collections;

/// <summary>
/// The scene's dice (object "DiceThrower"). throwDice shows the dice tumbling for settleTime, then
/// sends delegateMessage with an ArrayList of the values (1 to 6) to rollDelegate.
/// </summary>
public class BBDiceThrower : MonoBehaviour
{
	public GameObject rollDelegate;
	public string delegateMessage;
	public BBDieViewer[] dice;
	public float settleTime = 1f;
	bool throwing;

	/// <summary>
	/// A throw asked for while one runs is ignored, so a second tap on a roll link rolls nothing.
	/// </summary>
	public void throwDice(int count)
	{
		if(throwing)
			return;
		throwing = true;
		reset();
		BBNotificationServer.instance.postNotification("BBPlayRoll");
		StartCoroutine(rollDice(count));
	}

	IEnumerator rollDice(int count)
	{
		ArrayList values = new ArrayList();
		float endTime = Time.time + settleTime;
		// The values shown on the last frame are the result.
		do
		{
			values.Clear();
			for(int i = 0; i < count; i++)
			{
				int value = Random.Range(1, 7);
				values.Add(value);
				if(i < dice.Length)
				{
					dice[i].gameObject.SetActive(true);
					dice[i].setDieValue(value);
				}
			}
			yield return null;
		} while(Time.time < endTime);
		throwing = false;
		rollDelegate.SendMessage(delegateMessage, values);
	}

	public void reset()
	{
		foreach(BBDieViewer die in dice)
		{
			die.gameObject.SetActive(false);
		}
	}

	public void setDiceColor(Color color, int dieIndex)
	{
		dice[dieIndex].setDieColor(color);
	}
}
