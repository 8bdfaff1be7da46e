using UnityEngine;

/// <summary>
/// Loads a scene; with levelToLoad set it loads that one as soon as it starts.
/// </summary>
public class BBSceneLoadController : MonoBehaviour
{
	public string levelToLoad;

	void Start()
	{
		if(!string.IsNullOrEmpty(levelToLoad))
		{
			loadLevelInBackground(levelToLoad);
		}
	}

	public void loadLevelInBackground(string levelName)
	{
		Application.LoadLevelAsync(levelName);
	}
}
