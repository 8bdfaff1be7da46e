using UnityEngine;

public static class BBGameObjectExtensions
{
	/// <summary>
	/// Sets every child and their children active or inactive; the object itself is left as it is.
	/// </summary>
	public static void setChildrenActiveRecursively(this GameObject gameObject, bool active)
	{
		foreach(Transform child in gameObject.transform)
		{
			child.gameObject.SetActive(active);
			child.gameObject.setChildrenActiveRecursively(active);
		}
	}
}
