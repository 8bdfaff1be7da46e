using UnityEngine;
using System.Collections;

/// <summary>
/// Fades its full-screen renderer between clear and opaqueColor, seen through fadeCamera. After
/// a fade it can send action to target.
/// </summary>
public class BBSimpleFader : MonoBehaviour
{
	public GameObject target;
	public string action;
	public Camera fadeCamera;
	public Color opaqueColor = Color.black;
	public float fadeDuration = 0.5f;

	/// <summary>
	/// Fades to opaque, then sends action to target when both are set.
	/// </summary>
	public void startFade()
	{
		StartCoroutine(doFade(opaqueColor, true));
	}

	/// <summary>
	/// Fades back to clear, then sends action to target if sendAction is set.
	/// </summary>
	public void startFadeIn(bool sendAction)
	{
		Color clear = opaqueColor;
		clear.a = 0f;
		StartCoroutine(doFade(clear, sendAction));
	}

	IEnumerator doFade(Color endColor, bool sendAction)
	{
		Color startColor = renderer.material.color;
		float startTime = Time.time;
		float lerp = 0f;
		while(lerp < 1f)
		{
			lerp = (Time.time - startTime) / fadeDuration;
			renderer.material.color = Color.Lerp(startColor, endColor, lerp);
			yield return null;
		}
		if(sendAction && target != null && !string.IsNullOrEmpty(action))
		{
			target.SendMessage(action, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void turnOnCamera()
	{
		fadeCamera.enabled = true;
	}

	public void turnOffCamera()
	{
		fadeCamera.enabled = false;
	}
}
