/*
 * Drives two things through host commands: the debug editor overlay in the game scenes (picking up
 * and dropping items, listing achievements, searching configuration, jumping between sections,
 * toggling back buttons) and the editor scene, whose section text is edited and saved. Results are
 * read back from the printed gui controls, from the character and from the saved book file.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class EditorTests
{
	[Fact]
	public void TheDebugEditorPicksUpListsSearchesAndJumps()
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		BBCharacter c = BBGameController.instance.character;
		c.pickupItemWithID("luck", 8);
		// The editor's pickup and drop buttons are addressed by an item's index in the book's list
		// of game ids.
		int charm = BBGameController.instance.book.allGameIDs().IndexOf("luckyCharm");
		// Two pickups and one drop leave one charm, which shows as luckyCharm(1).
		string shown = TestGame.Commands("click Editor", "click pickup " + charm, "click pickup " + charm, "click drop " + charm, "show");
		Assert.Contains("gui Label \"luckyCharm(1)\"", shown);
		Assert.Contains("gui Button \"Editor\"", TestGame.Commands("click Close", "show"));
		// Luck 8 plus the charm's one is expected as 9 once the editor has closed.
		Assert.Equal(9, c.inventoryItemQuantity("luck"));

		shown = TestGame.Commands("click Editor", "click Achievements", "show");
		Assert.Contains("Ready: roll all your scores: not gained", shown);
		// Typing into the first text field filters the configuration list. The search "inventory
		// no" shows the book's text and hides unrelated keys.
		shown = TestGame.Commands("click Configuration", "type 0 inventory no", "show");
		Assert.Contains("gui Label \"Your pack holds nothing of note.\"", shown);
		Assert.DoesNotContain("gamebookPrefix", shown);

		shown = TestGame.Commands("click Go To Section", "type 0 4", "click GO!", "show");
		Assert.Contains("(section 4)", shown);
	}

	[Fact]
	public void BackButtonsShowInEverySectionReachedWhileOnAndInNoneAfterHide()
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		TestGame.Commands("click Editor", "click Go To Section", "type 0 7", "click GO!", "click Close");
		TestGame.Commands("click Editor", "click Show Back Buttons", "click Close");
		// With back buttons on, reaching section 7's target must add a link back to 7.
		TestGame.Commands(TestGame.ActiveLink("step onto the far bank"));
		Assert.Contains("[Back to 7]", TestGame.Commands("show"));
		// After hiding them, even a jump straight back to section 7 shows no back links.
		string shown = TestGame.Commands("click Editor", "click Hide Back Buttons", "click Go To Section", "type 0 7", "click GO!", "click Close", "show");
		Assert.Contains("(section 7)", shown);
		Assert.DoesNotContain("Back to", shown);
	}

	[Fact]
	public void TheEditorsStandaloneButtonActsOnceForATapThatIsAlsoAClick()
	{
		TestGame.Fresh();
		TestGame.Load("editor");
		// A tap here also counts as a click, yet the button's message must be logged exactly once.
		Assert.Single(Regex.Matches(TestGame.Logged("tap standaloneButton"), "touch UP!!"));
	}

	[Fact]
	public void TheSectionEditorSplitsOnANewlineAndSavesTheBookForTheGame()
	{
		string dir = TestGame.Fresh();
		TestGame.Load("newGame");
		TestGame.Load("editor");
		// The "\\n" types a literal backslash-n, which the section editor splits into separate
		// text areas. The trailing one adds no third part.
		string shown = TestGame.Commands("type 1 Edited first part.\\nEdited second part.\\n", "show");
		Assert.Contains("gui TextArea \"Edited first part.\"", shown);
		Assert.Contains("gui TextArea \"Edited second part.\"", shown);

		// The game that was going on reads the edited section, and so does a new one.
		TestGame.Commands("click Save", "scene game");
		// Section 1 now opens with the two edited parts, each on its own line, followed by its
		// unchanged first link.
		Assert.Contains("Edited first part.\n  Edited second part.\n  Roll your skill\n", TestGame.Commands("show"));
		Assert.Contains("Edited first part.\n", TestGame.Commands("scene newGame", "show"));
		// Saving writes the whole book to sample_external.txt in the test's data directory.
		Assert.Contains("Edited second part.", File.ReadAllText(Path.Combine(dir, "sample_external.txt")));
	}
}
