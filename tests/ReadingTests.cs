// Reading: a section laid out into pages (wrap, alignment, breaks, filters, landscape spreads), turning pages, fonts.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ReadingTests
{
	/// <summary>A fresh start on this screen, up to the main menu, with no bookstore (the book in Resources is read).</summary>
	internal static void Start(int w, int h)
	{
		// The bookstore variable points at a "none" folder inside the fresh data directory. It is
		// cleared in the finally block, so boots outside Start never see it, even when Boot
		// throws.
		string dir = TestGame.Fresh(w, h);
		System.Environment.SetEnvironmentVariable("GAMEBOOK_BOOKSTORE", "file://" + dir + "/none/");
		try { TestGame.Boot(); }
		finally { System.Environment.SetEnvironmentVariable("GAMEBOOK_BOOKSTORE", null); }
	}

	/// <summary>A new game on this screen; with a section, the reader jumps to it.</summary>
	internal static BBMasterLayout Game(int w = 320, int h = 480, int section = 0)
	{
		Start(w, h);
		// The new-game scene must be loaded before any BBMasterLayout exists to be found.
		TestGame.Load("newGame");
		BBMasterLayout ml = Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		if (section > 0) ml.jumpToSection(section);
		// The engine runs once more after the jump, so callers get a laid-out section.
		TestGame.Run(1);
		return ml;
	}

	/// <summary>Lays out a section made of these tokens (the book's JSON) as the reader's section, from page 1.</summary>
	static BBLayoutSection Lay(BBMasterLayout ml, string tokens)
	{
		// Single quotes become double quotes and the tokens are wrapped in brackets to form a JSON
		// array. For example, Text("a") becomes [{"type":"text","value":"a"}]. The section gets
		// the ID 99 and an empty hashtable.
		BBSection s = new BBSection(99, BBJSONParser.JsonDecode("[" + tokens.Replace('\'', '"') + "]") as ArrayList, new Hashtable());
		// The controller's section is set before the reflow, and the page index goes to 0, so
		// layout starts on page 1.
		BBGameController.instance.section = s;
		ml.pageFlipper.pageIndex = 0;
		ml.reflowWithSection(s);
		TestGame.Run(1);
		return ml.layoutSection;
	}

	/// <summary>
	/// The words go into the JSON as they are, so they must hold no quote characters.
	/// </summary>
	static string Text(string words) => "{'type':'text','value':'" + words + "'}";

	/// <summary>The page's shown words, line by line from the top, each line left to right.</summary>
	static List<List<BBLayoutWord>> Lines(BBLayoutPage page) => page.GetComponentsInChildren<BBLayoutWord>()
		.Where(w => w.gameObject.activeSelf && w.textMesh.text.Length > 0)
		.GroupBy(w => Mathf.RoundToInt(w.transform.localPosition.y)).OrderByDescending(g => g.Key)
		.Select(g => g.OrderBy(w => w.transform.localPosition.x).ToList()).ToList();

	static string Words(BBLayoutPage page) => string.Join(" ", Lines(page).SelectMany(l => l).Select(w => w.textMesh.text));

	/// <summary>
	/// Each repeat adds five words, so Lorem(12) gives 60 words and Lorem(60) gives 300.
	/// </summary>
	static string Lorem(int n) => string.Join(" ", Enumerable.Repeat("lorem ipsum dolor sit amet", n));

	[Fact]
	public void NewGameLaysOutSectionOneWithItsHeadingAndLinksAndSectionTwoWithItsImage()
	{
		BBMasterLayout ml = Game();
		string first = TestGame.Commands("show");
		Assert.Matches(@"page 1 of [2-9] \(section 1\)\r?\n  \*Before You Set Out\*\r?\n  The lantern", first);
		Assert.Contains("[Roll your skill] (active: tap Autoplay_activeLink 0)", first);

		ml.jumpToSection(2);
		TestGame.Run(1);
		string second = TestGame.Commands("show", "tap navStrip right", "show");
		Assert.Matches(@"page 1 of [3-9] \(section 2\)", second);
		Assert.Contains("sectionNumber: 2", second);
		Assert.Contains(" _remember._ ", second);
		Assert.Matches(@"page 2 of \d+ \(section 2\)\r?\n  \[image GAML/sampleImages(LOW)?/gate_col\]: tap inlineImage 0", second);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TapsAndSwipesTurnPagesWithinTheSectionAndAMiddleTapTogglesTheButtons()
	{
		Game();
		string page1 = @"page 1 of \d+ \(section 1\)", page2 = @"page 2 of \d+ \(section 1\)";
		Assert.Matches(page1, TestGame.Commands("tap navStrip left", "show"));
		// Each turn swaps the header's title and section header; none is made past the last page.
		foreach (string turn in new[] { "tap navStrip right", "swipe left" })
		{
			string turned = TestGame.Commands(turn, "show");
			Assert.Matches(page2, turned);
			Assert.Contains("title: ", turned);
			Assert.DoesNotContain("sectionHeader: ", turned);
		}
		Assert.Matches(page1, TestGame.Commands("swipe right", "show"));
		// With no page marker (updatePageMarker allows none) a turn still completes.
		(Object.FindObjectOfType(typeof(BBPageFlipper)) as BBPageFlipper).markerController = null;
		Assert.Matches(page2, TestGame.Commands("swipe left", "show"));
		Assert.Empty(Engine.errors);
		TestGame.Commands("swipe right");

		Assert.Contains("fontBigger: A+", TestGame.Commands("tap navStrip", "show"));
		Assert.DoesNotContain("fontBigger", TestGame.Commands("swipe up", "show"));
		BBTouchController.instance.hasPopup = true;
		Assert.DoesNotContain("fontBigger", TestGame.Commands("tap navStrip", "show"));
		Assert.Empty(Engine.errors);
	}

	/// <summary>Room left of the line's first word and right of its last word, on the page.</summary>
	static (float left, float right) Margins(BBLayoutPage page, List<BBLayoutWord> line) => (line[0].transform.localPosition.x + page.pageWidth / 2,
		page.pageWidth / 2 - line.Last().transform.localPosition.x - line.Last().wordWidth());

	[Theory]
	[InlineData("justify")]
	[InlineData("left")]
	[InlineData("center")]
	public void WordsWrapIntoLinesThatTakeTheAlignment(string align)
	{
		// One align token followed by 60 words, read from the first page.
		BBLayoutPage page = Lay(Game(), "{'type':'align','value':'" + align + "'}," + Text(Lorem(12))).pageAtIndex(0);
		List<List<BBLayoutWord>> lines = Lines(page);
		Assert.True(lines.Count > 3);
		// The checks take the second line as a full inner line and the last line as the
		// paragraph's closing line.
		foreach (List<BBLayoutWord> line in new[] { lines[1], lines.Last() })
		{
			(float left, float right) = Margins(page, line);
			if (align == "center") Assert.Equal(left, right, 0.5f);
			else Assert.Equal(0, left, 0.5f);
		}
		// A line that took a word in on the slack closes up within the width, whatever its alignment.
		Assert.All(lines, l => Assert.InRange(Margins(page, l).right, -0.5f, page.pageWidth));
		// Justified lines fill the width but the last, which ends the paragraph.
		if (align == "justify")
		{
			Assert.All(lines.Take(lines.Count - 1), l => Assert.Equal(0, Margins(page, l).right, 0.5f));
			// The closing line of 60 words must keep more than 10 units of slack, which shows it
			// was not stretched.
			Assert.True(Margins(page, lines.Last()).right > 10);
		}
	}

	[Theory]
	[InlineData(320, 480, 0)]
	[InlineData(480, 320, 3)]
	public void EveryLineOfTheSampleBookStaysWithinItsPage(int w, int h, int smaller)
	{
		BBMasterLayout ml = Game(w, h);
		// The first tap brings up the page buttons, so the fontSmaller taps that follow reach a
		// button. The landscape row then shrinks the font three times.
		TestGame.Commands("tap navStrip");
		for (int i = 0; i < smaller; i++) TestGame.Commands("tap fontSmaller");
		// The check runs through sections 1 to 15 of the sample book, and every page of each.
		for (int section = 1; section <= 15; section++)
		{
			ml.jumpToSection(section);
			TestGame.Run(1);
			for (int p = 0; p < ml.layoutSection.pageCount(); p++)
			{
				BBLayoutPage page = ml.layoutSection.pageAtIndex(p);
				// Words in page coordinates (a link's last word sits in its button).
				foreach (BBLayoutWord word in page.GetComponentsInChildren<BBLayoutWord>().Where(x => x.gameObject.activeSelf && x.textMesh.text.Length > 0))
					Assert.InRange(word.transform.position.x - page.transform.position.x, -page.pageWidth / 2 - 0.5f, page.pageWidth / 2 + 0.5f - word.wordWidth());
			}
		}
	}

	[Fact]
	public void AParagraphBreakThatFallsAtThePageBottomOpensTheNextPageIndented()
	{
		// In C# "\\n" puts backslash-n into the JSON, and the decoder reads that as a newline. The
		// text becomes 40 short paragraphs, one per line, so every line, including the top line of
		// each page, must start 30 units in.
		BBLayoutSection s = Lay(Game(), Text(string.Concat(Enumerable.Repeat("\\nStart a b c.", 40))));
		Assert.True(s.pageCount() > 1);
		for (int p = 0; p < s.pageCount(); p++)
			Assert.All(Lines(s.pageAtIndex(p)), l => Assert.Equal(30, Margins(s.pageAtIndex(p), l).left, 0.5f));
	}

	/// <summary>
	/// With a break and 300 words the text needs 3 pages, and the opening stands alone on page 1.
	/// With a break and only 10 words everything fits, so the break is ignored and there is 1 page.
	/// Without a break, 300 words take 2 pages.
	/// </summary>
	[Theory]
	[InlineData(true, 60, 3)]
	[InlineData(true, 2, 1)]
	[InlineData(false, 60, 2)]
	public void ASoftPageBreakEndsThePageOnlyWhenWhatFollowsWouldOverflowIt(bool pagebreak, int tail, int pages)
	{
		BBLayoutSection s = Lay(Game(), Text("a short opening ends here.") + (pagebreak ? ",{'type':'pagebreak'}," : ",") + Text(Lorem(tail)));
		Assert.Equal(pages, s.pageCount());
		// The first page holds exactly the opening only when a break was given and honoured.
		Assert.Equal(pagebreak && pages > 1, Words(s.pageAtIndex(0)) == "a short opening ends here.");
	}

	[Fact]
	public void AForcedPageBreakAfterASoftOneEndsThePageWhereItStands()
	{
		// "more text." fits after "opening", so the soft break is passed over. The forced break
		// still ends page 1, which gives 2 pages.
		BBLayoutSection s = Lay(Game(), Text("opening") + ",{'type':'pagebreak'}," + Text("more text.") + ",{'type':'forcePagebreak'}," + Text("next page"));
		Assert.Equal(2, s.pageCount());
		Assert.Equal("opening more text.", Words(s.pageAtIndex(0)));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AFilterHidesItsPassageUnlessItsConfigFlagIsSet(bool flag)
	{
		// flag.ToString().ToLower() gives the JSON literal true or false. A filter token with a
		// value opens the hidden passage, and one with no value closes it.
		BBLayoutSection s = Lay(Game(), "{'type':'config','value':{'showHints':" + flag.ToString().ToLower() + "}}," + Text("before") +
			",{'type':'filter','value':'showHints'}," + Text("hint") + ",{'type':'filter'}," + Text("after"));
		Assert.Equal(flag ? "before hint after" : "before after", Words(s.pageAtIndex(0)));
	}

	[Theory]
	[InlineData(3)]
	[InlineData(1)]
	public void LandscapeSetsPagesSideBySideAndPadsAnOddLastPageWithThePlaceholder(int realPages)
	{
		string breaks = ",{'type':'forcePagebreak'},";
		// A forced break between each text gives exactly one real page per text.
		BBLayoutSection s = Lay(Game(480, 320), string.Join(breaks, Enumerable.Range(1, realPages).Select(i => Text("page " + i))));
		// One placeholder is added: 3 real pages become 4, and 1 becomes 2.
		Assert.Equal(realPages + 1, s.pageCount());
		BBLayoutPage last = s.pageAtIndex(realPages - 1), placeholder = s.pageAtIndex(realPages);
		Assert.True(placeholder.isPlaceholder);
		// The placeholder stands two column distances from the last real page, within 1 unit.
		Assert.Equal(2 * s.columnDistance, Mathf.Abs(placeholder.transform.localPosition.x - last.transform.localPosition.x), 1);
		// A one-page section stands on the right, as a book's first page does.
		Assert.Equal(realPages == 1, placeholder.transform.localPosition.x < last.transform.localPosition.x);
	}

	[Fact]
	public void AnInlineImageKeepsWithinBothTheWidthAndTheHeightLimit()
	{
		// Section 2 holds the gate_col inline image. The landscape screen gives it different width
		// and height limits.
		Game(480, 320, section: 2);
		BBInlineImage gate = Object.FindObjectsOfType(typeof(BBInlineImage)).Cast<BBInlineImage>().First(i => i.imageName == "gate_col");
		Assert.InRange(gate.finalWidth, 1, BBOrientationController.instance.maxInlineImageWidth);
		Assert.InRange(gate.finalHeight, 1, BBOrientationController.instance.maxInlineImageHeight);
	}

	[Fact]
	public void FontSizeAndStyleReflowTheSectionAndKeepTheReadersPage()
	{
		BBMasterLayout ml = Game(section: 2);
		// Two swipes turn to page 3, and the navStrip tap shows the font buttons.
		TestGame.Commands("swipe left", "swipe left", "tap navStrip");
		int pages = ml.layoutSection.pageCount();
		// Three taps bring the size to 12. The larger text needs more pages, yet the reader stays
		// on page 3, and the size is saved to PlayerPrefs.
		string bigger = TestGame.Commands("tap fontBigger", "tap fontBigger", "tap fontBigger", "show");
		Assert.Contains("fontSize: 12", bigger);
		Assert.True(ml.layoutSection.pageCount() > pages);
		Assert.Matches(@"page 3 of \d+ \(section 2\)", bigger);
		Assert.Equal(12f, PlayerPrefs.GetFloat("BBFontSize"));
		// Eight taps from 12 bring the size down to 8.
		for (int i = 0; i < 8; i++) TestGame.Commands("tap fontSmaller");
		Assert.Contains("fontSize: 8", TestGame.Commands("show"));
		string style = TestGame.Commands("tap fontStyle", "show");
		Assert.Contains("fontStyleName: Sans Serif", style);
		// Page index 2 is page 3. Its top line's first word must use the Sans font after the style
		// change.
		Assert.Equal("Sans", Lines(ml.layoutSection.pageAtIndex(2))[0][0].textMesh.font.name);
		Assert.Matches(@"page 3 of \d+ \(section 2\)", style);
		Assert.Empty(Engine.errors);
	}
}
