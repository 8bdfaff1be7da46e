using UnityEngine;

/// <summary>
/// Font sets: set i is regularFonts[i], boldFonts[i] and italicFonts[i]; fontKeys[i] is its key,
/// and the config entry key + " font name" names it. The current set is kept in PlayerPrefs.
/// </summary>
public class BBFontController : MonoBehaviour
{
	private static BBFontController sharedInstance = null;
	public static BBFontController instance
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBFontController)) as BBFontController;

				if(sharedInstance == null)
				{
					Debug.Log("Could not locate a BBFontController object. You have to have exactly " +
					          "one BBFontController in the scene.");
				}
			}
			return sharedInstance;
		}
	}

	/// <summary>
	/// Character size of static fonts, which are sized by scale instead of fontSize.
	/// </summary>
	public static float staticFontCharacterSize = 0.625f;

	public Font[] regularFonts;
	public Font[] boldFonts;
	public Font[] italicFonts;
	public string[] fontKeys;
	public bool useDynamicFonts = true;
	public bool dynamicFonts;

	int fontSetIndex()
	{
		return PlayerPrefs.GetInt("BBFontSetIndex", 0) % regularFonts.Length;
	}

	public string keyForTextFont()
	{
		return fontKeys[fontSetIndex()];
	}

	public void incrementFontSetIndex(int step)
	{
		int count = regularFonts.Length;
		PlayerPrefs.SetInt("BBFontSetIndex", ((fontSetIndex() + step) % count + count) % count);
	}

	public Font regularTextFont()
	{
		return regularFonts[fontSetIndex()];
	}

	public Font boldTextFont()
	{
		return boldFonts[fontSetIndex()];
	}

	public Font italicTextFont()
	{
		return italicFonts[fontSetIndex()];
	}

	/// <summary>
	/// Low-resolution screens use the static fonts.
	/// </summary>
	public void updateDynamicFlag()
	{
		dynamicFonts = useDynamicFonts && BBOrientationController.instance.resolutionMode != OrientationResolution.Low;
	}

	public static void setLabelFont(TextMesh mesh)
	{
		mesh.font = instance.regularTextFont();
		mesh.renderer.material = mesh.font.material;
	}
}
