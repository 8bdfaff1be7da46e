// Screen size and orientation: the aspect set for the screen, movers on a turn, two columns in landscape, resolution and tablet.
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OrientationTests
{
	/// <summary>
	/// Counts the page headings for section 2 in the "show" output. Multiline mode lets ^ match at
	/// every line start, so a portrait screen gives 1 and a landscape spread gives 2.
	/// </summary>
	static int Pages(string shown) => Regex.Matches(shown, @"^page \d+ of \d+ \(section 2\)", RegexOptions.Multiline).Count;

	[Fact]
	public void TurningTheScreenReflowsIntoTwoColumnsAndBackWithTheEdgesMovedAndThePageKept()
	{
		// Game's defaults give a portrait 320x480 screen, and the reader opens on section 2.
		ReadingTests.Game(section: 2);
		Assert.Matches(@"page 2 of \d+ \(section 2\)", TestGame.Commands("tap navStrip right", "show"));
		// Swapping width and height turns the screen to landscape. The reader was on page 2, so it
		// must now show the spread of pages 1 and 2.
		string wide = TestGame.Commands("rotate 480 320", "show");
		Assert.Equal(2, Pages(wide));
		// Page 2 is in the first spread; the page dots keep to the bottom edge.
		Assert.Matches(@"page 1 of (\d+) \(section 2\)[\s\S]*page 2 of \1 \(section 2\)[\s\S]*pageDot", wide);
		// The movers place edges from the screen's half sizes. At 480x320 the header sits at y 160
		// and the corner at x 240. Back at 320x480 the header goes to y 240.
		Assert.Equal(new Vector3(0, 160, -1), GameObject.Find("header").transform.localPosition);
		Assert.Equal(new Vector3(240, 160, -1), GameObject.Find("headerCorner").transform.localPosition);
		// From the spread of pages 1 and 2, a single right tap turns to page 3.
		Assert.Matches(@"page 3 of \d+ \(section 2\)", TestGame.Commands("tap navStrip right", "show"));

		// Back to one page: the spread's first.
		string tall = TestGame.Commands("rotate 320 480", "show");
		Assert.Equal(1, Pages(tall));
		Assert.Matches(@"page 3 of \d+ \(section 2\)", tall);
		Assert.Equal(new Vector3(0, 240, -1), GameObject.Find("header").transform.localPosition);

		// A destroyed mover leaves the controller's list.
		Object.Destroy(GameObject.Find("headerCorner"));
		// Rotating with a mover already destroyed makes the controller walk its list again, and
		// that walk must drop the dead entry.
		TestGame.Commands("rotate 480 320");
		// "movers" is a private instance field, so the test reads it through reflection to check
		// that no null entry remains.
		List<BBOrientationAnimation> movers = typeof(BBOrientationController).GetField("movers", BindingFlags.NonPublic | BindingFlags.Instance)
			.GetValue(BBOrientationController.instance) as List<BBOrientationAnimation>;
		Assert.DoesNotContain(movers, m => m == null);
		// The rotation and the destroyed mover must not have put anything in the engine's error
		// list.
		Assert.Empty(Engine.errors);
	}

	/// <summary>
	/// Each row is width, height, then the expected scale, columns, resolution and first font size.
	/// 1024x768 is an exact set. 240x320 is smaller than any row and gets the Low set at 0.5.
	/// 3000x2000 gets High at 2.
	/// </summary>
	[Theory]
	[InlineData(1024, 768, 1f, true, OrientationResolution.Standard, 11)]
	[InlineData(600, 400, 0.5f, false, OrientationResolution.Low, 9)]
	[InlineData(3000, 2000, 2f, true, OrientationResolution.High, 12)]
	[InlineData(240, 320, 0.5f, false, OrientationResolution.Low, 9)]
	public void TheAspectSetIsTheExactSizeElseTheLastOneBeforeALargerSetOrTheFirst(int w, int h, float scale, bool twoColumns, OrientationResolution rez, float fontSize)
	{
		ReadingTests.Start(w, h);
		BBOrientationController c = BBOrientationController.instance;
		// The three settings are compared as one tuple, so a failure reports all three together.
		Assert.Equal((scale, twoColumns, rez), (c.aspectScale, c.doubleColumn, c.resolutionMode));
		// A first start takes the set's font size.
		Assert.Equal(fontSize, PlayerPrefs.GetFloat("BBFontSize"));
	}

	/// <summary>
	/// A 320x480 screen loads images from the LOW folder with the LOW backdrop. 640x960 uses the
	/// plain folder and the SD backdrop.
	/// </summary>
	[Theory]
	[InlineData(320, 480, "sampleImagesLOW", "menuBackdropLOW")]
	[InlineData(640, 960, "sampleImages", "menuBackdropSD")]
	public void TheSetsResolutionPicksTheImageFolderForInlineAndBigImagesAndTheBackdrop(int w, int h, string folder, string backdrop)
	{
		ReadingTests.Start(w, h);
		Assert.Contains("menuBackdrop: texture " + backdrop, TestGame.Commands("show"));
		// The gallery's big images are found by name.
		Assert.Same(Resources.Load("GAML/" + folder + "/gate_col"), (Object.FindObjectOfType(typeof(BBBigImage)) as BBBigImage).findImage("gate_col"));
		TestGame.Load("newGame");
		(Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout).jumpToSection(2);
		TestGame.Run(1);
		string shown = TestGame.Commands("show");
		// The image can fall on page 1 or page 2 depending on layout, so the test turns once if
		// the first page lacks it.
		if (!shown.Contains("[image")) shown = TestGame.Commands("tap navStrip right", "show");
		Assert.Contains("[image GAML/" + folder + "/gate_col]", shown);
		// Tapping the inline image opens the big view, and its canvas texture must come from the
		// same folder.
		TestGame.Commands("tap inlineImage 0");
		Texture big = GameObject.Find("imageCanvas").renderer.material.mainTexture;
		Assert.Same(Resources.Load("GAML/" + folder + "/gate_col"), big);
	}

	[Theory]
	[InlineData(RuntimePlatform.IPhonePlayer, true)]
	[InlineData(RuntimePlatform.OSXPlayer, false)]
	public void TabletOnlyChildrenShowAndMoveOnlyOnATablet(RuntimePlatform platform, bool tablet)
	{
		// The platform is set before Start, because tablet detection is read at boot. The finally
		// block puts OSXPlayer back so later tests run as a desktop.
		Application.platform = platform;
		try
		{
			ReadingTests.Start(768, 1024);
			Assert.Equal(tablet, BBOrientationController.instance.isTablet);
			string shown = TestGame.Commands("rotate 1024 768", "show");
			Assert.Equal(tablet, shown.Contains("tabletNote: Tablet edition"));
			// Only on a tablet does the rotation move tabletNote, to y -340.
			if (tablet) Assert.Equal(-340, GameObject.Find("tabletNote").transform.localPosition.y);
		}
		finally { Application.platform = RuntimePlatform.OSXPlayer; }
	}
}
