using UnityEngine;
using System.Collections;

public static class BBAnimationHelper
{
	/// <summary>
	/// Runs action on the next frame, in a coroutine of host.
	/// </summary>
	public static void playOnNextFrame(MonoBehaviour host, System.Action action)
	{
		host.StartCoroutine(nextFrame(action));
	}

	static IEnumerator nextFrame(System.Action action)
	{
		yield return null;
		action();
	}
}
