/// <summary>
/// One downloadable book: bookID names its folder on the server (a two-letter last part marks a
/// translation), bookKey the config key of its file name.
/// </summary>
[System.Serializable]
public class CloudConfigSet {
	public string bookID;
	public string bookKey;
	public int baseVersion;
	public string manifest;
	public string manifestFilename;
	public string bookFilename;
}
