using UnityEngine;
using System.Collections;

/// <summary>
/// Receives fadeOut(seconds): fades this object's widget to clear, then hides the object with its
/// colour restored, ready to be shown again.
/// </summary>
public class BBWidgetFader : MonoBehaviour
{
	public void fadeOut(float duration)
	{
		StartCoroutine(fade(duration));
	}

	IEnumerator fade(float duration)
	{
		UIWidget widget = GetComponent<UIWidget>();
		Color startColor = widget.color;
		Color endColor = startColor;
		endColor.a = 0f;
		float startTime = Time.time;
		while (Time.time < startTime + duration)
		{
			widget.color = Color.Lerp(startColor, endColor, (Time.time - startTime) / duration);
			yield return null;
		}
		widget.color = startColor;
		gameObject.SetActive(false);
	}
}
