/// <summary>
/// An atlas that BBOrientationController points at its medium or high resolution version.
/// </summary>
[System.Serializable]
public class BBAtlasSet
{
	public UIAtlas referenceAtlas;
	public UIAtlas mediumRezAtlas;
	public UIAtlas highRezAtlas;
}
