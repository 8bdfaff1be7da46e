/// <summary>
/// Three ways text can be aligned: left, centred, or spread to both edges.
/// </summary>
public enum BBTextAlignment {
	LEFT,
	CENTER,
	JUSTIFY
}
