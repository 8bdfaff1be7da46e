using UnityEngine;

/// <summary>
/// Shows and hides a popup by its scale.
/// </summary>
public static class BBPopupper
{
	public static void lerpPop(Transform target)
	{
		target.localScale = Vector3.one;
	}

	public static void lerpUnpop(Transform target)
	{
		target.localScale = Vector3.zero;
	}
}
