/*
 * Covers story links from several sides: one long game played through host taps (stat rolls,
 * trades, the market cap, blocked and roll links, sounds and the end), then state rules checked on
 * single link tokens. Further cases cover mod rolls on a stat, special negative targets, the end
 * of a non-game book, section config layers and back links. The helpers share the game
 * controller's current character and the scene's layout and SoundFX sources.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class LinkTests
{
	/// <summary>
	/// Found again on every access, so it follows scene loads.
	/// </summary>
	static BBMasterLayout Layout => Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
	static BBCharacter Character => BBGameController.instance.character;

	static void ClearSounds()
	{
		// Clearing every clip means Played only sees sounds started after this point.
		foreach (AudioSource a in GameObject.Find("SoundFX").GetComponentsInChildren<AudioSource>()) a.clip = null;
	}

	static bool Played(string clip) => GameObject.Find("SoundFX").GetComponentsInChildren<AudioSource>().Any(a => a.clip != null && a.clip.name == clip);

	/// <summary>Turns to a section as a followed passage link does, then shows the screen.</summary>
	static string Turn(int section)
	{
		Layout.linkActionTo(section);
		return TestGame.Commands("wait 2", "show");
	}

	static BBStoryLink Link(string token)
	{
		// A one-token section is built around the JSON link. A link's earlier words come before it
		// in the token list, so the link object is the last token.
		BBSection section = new BBSection(1, new ArrayList { BBJSONParser.JsonDecode(token) }, null);
		return section.tokenList[section.tokenList.Count - 1] as BBStoryLink;
	}

	static void Hold(string items)
	{
		// Replaces the controller's character. Each entry is "id" or "id:quantity", and a bare id
		// means quantity 1.
		BBGameController.instance.character = new BBCharacter();
		foreach (string held in items.Split(',', System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = held.Split(':');
			Character.pickupItem(new BBInventoryItem(p[0], "item", p[0], p.Length > 1 ? int.Parse(p[1]) : 1, 0));
		}
	}

	[Fact]
	public void StatRollsTradesRollsBlockedLinksAndTheEndWorkByTaps()
	{
		TestGame.Fresh();
		TestGame.Boot();
		TestGame.Commands("pref BBSoundEffectsOn 1", "scene newGame");

		// Character creation: the skill roll (one die plus six) sets the stat, made once (a second tap while the dice roll
		// throws nothing) it blocks its link, and OK clears the dice.
		Host.settle = 0.5f;
		TestGame.Commands("tap Autoplay_activeLink 0");
		Host.settle = 2.5f;
		string roll = TestGame.Commands("tap Autoplay_activeLink 0", "show");
		int skill = Character.inventoryItemQuantity("skill");
		// One die plus six gives 7 to 12. The die shown is the stat minus six.
		Assert.InRange(skill, 7, 12);
		Assert.Equal(1, Character.inventoryItemQuantity("rollSkill"));
		Assert.Contains("It is now " + skill + ".", roll);
		Assert.Contains("die0: " + (skill - 6), roll);
		string rolled = TestGame.Commands("tap popupButton0", "show");
		Assert.Contains("[Roll your skill] (blocked", rolled);
		Assert.DoesNotContain("die0", rolled);

		// The marks are trades: a refused one gives nothing and stays open, an accepted one gives the item, its flag and a count.
		TestGame.Commands("tap Autoplay_activeLink 2", "tap popupButton1");
		Assert.Equal(0, Character.inventoryItemQuantity("skillMax"));
		Assert.Contains("[Take the mark of skill] (active", TestGame.Commands("show"));
		TestGame.Commands("tap Autoplay_activeLink 2", "tap popupButton0", "tap Autoplay_activeLink 2", "tap popupButton0", "tap Autoplay_activeLink 2", "tap popupButton0");
		// Three accepted trades are expected to leave skillMax at 12, its traded flag at 1 and
		// tradeWasMade counting 3.
		Assert.Equal(new[] { 12, 1, 3 }, new[] { "skillMax", "tradedskillMax", "tradeWasMade" }.Select(Character.inventoryItemQuantity));

		// The market allows five trades in all: after two more every trade is refused.
		Turn(4);
		// With three trades already made, two more reach the five allowed, so both market links
		// show as blocked.
		TestGame.Commands("tap Autoplay_activeLink 0", "tap popupButton0", "tap Autoplay_activeLink 0", "tap popupButton0");
		string market = TestGame.Commands("show");
		Assert.Contains("[Buy a lucky charm] (blocked", market);
		Assert.Contains("[Buy a coil of rope] (blocked", market);
		// The page buttons: only the heal button, its provisions now held.
		string buttons = TestGame.Commands("tap navStrip", "show", "tap navStrip");
		Assert.Contains("healButton: Heal", buttons);
		Assert.DoesNotContain("freeChoiceButton", buttons);

		// The ford: a blocked passage stays put (with the block sprite); the roll is recorded and unblocks it.
		string ford = Turn(3);
		Assert.Contains("[wade across] (blocked", ford);
		// Reads the book's private section cache by reflection. After turning to section 3,
		// sections 5, 6 and 7 are expected to be cached.
		Hashtable cache = (Hashtable)typeof(BBBook).GetField("sectionCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(BBGameController.instance.book);
		Assert.All(new[] { 5, 6, 7 }, s => Assert.NotNull(cache["section" + s]));
		GameObject blocked = Host.Targets("Autoplay_blockedLink")[0];
		// The blocked link's sprite must be the configured block image's name without its
		// extension.
		Assert.Equal(BBConfigManager.instance.stringForKey("BBLINK_BUTTON_IMAGE_BLOCK_OFF").Split('.')[0], blocked.GetComponent<UIImageButton>().normalSprite);
		Assert.DoesNotContain("popup:", TestGame.Commands("tap Autoplay_blockedLink 0", "show"));
		Assert.Equal(3, BBGameController.instance.section.sectionID);
		// A roll link plays the roll sound, not the plain link's.
		ClearSounds();
		string popup = TestGame.Commands("tap Autoplay_activeLink 0", "show");
		Assert.True(Played("roll") && !Played("link"));
		// The rolled total is read from the pop-up text. The roll is recorded as an item named
		// fordRoll plus that total.
		int total = int.Parse(System.Text.RegularExpressions.Regex.Match(popup, @"You rolled (\d+)\.").Groups[1].Value);
		Assert.Equal(1, Character.inventoryItemQuantity("fordRoll" + total));
		string open = TestGame.Commands("tap popupButton0", "show");
		Assert.Contains("[Roll two dice to judge the crossing] (blocked", open);
		// The stepping stones open only when the total was 7.
		Assert.Contains("[a line of stepping stones] (" + (total == 7 ? "active" : "blocked"), open);
		// Turning to section 3 is expected to have saved a game named "3".
		Assert.Contains("3", BBGameController.instance.saveGameController.saveGameNames().Cast<string>());
		ClearSounds();
		TestGame.Commands("tap Autoplay_activeLink 0");
		Assert.True(Played("link"));
		Assert.Equal(5, BBGameController.instance.section.sectionID);

		// The end: the end sound, then the main menu.
		Turn(9);
		Assert.Contains("scene: mainMenu", TestGame.Commands("tap Autoplay_activeLink 0", "show"));
		Assert.True(Played("theEnd"));
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData("{'type':'link','section':5,'required':['rope','map']}", "rope", 0, BBLinkType.BLOCK)]
	[InlineData("{'type':'link','section':5,'required':['rope','map']}", "rope,map", 0, BBLinkType.PASSAGE)]
	[InlineData("{'type':'rollLink','section':3,'gameID':'r'}", "", 0, BBLinkType.ROLL)]
	[InlineData("{'type':'rollLink','section':3,'gameID':'r'}", "r", 0, BBLinkType.BLOCK)]
	[InlineData("{'type':'difficultyLink','section':3,'gameID':'r','required':['rope']}", "", 0, BBLinkType.BLOCK)]
	[InlineData("{'type':'itemLink','section':4,'gameID':'pearl','maximumAllowed':2}", "pearl:1", 0, BBLinkType.ITEM)]
	[InlineData("{'type':'itemLink','section':4,'gameID':'pearl','maximumAllowed':2}", "pearl:2", 0, BBLinkType.BLOCK)]
	[InlineData("{'type':'itemLink','section':4,'gameID':'pearl'}", "tradedpearl", 0, BBLinkType.BLOCK)]
	[InlineData("{'type':'itemLink','section':4,'gameID':'pearl'}", "tradeWasMade:1", 2, BBLinkType.ITEM)]
	[InlineData("{'type':'itemLink','section':4,'gameID':'pearl'}", "tradeWasMade:2", 2, BBLinkType.BLOCK)]
	public void ALinksStateFollowsWhatTheCharacterHolds(string token, string held, int tradeCap, BBLinkType expected)
	{
		// Each case sets the trade cap in the temp layer, then gives the character exactly the
		// listed items. Links need every required item; a roll link blocks once its gameID is
		// held; an item link blocks at its maximumAllowed or once its traded flag is held. With a
		// cap of 2, one earlier trade leaves the link open and two block it.
		TestGame.Fresh();
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { ["maximumTradesPerSection"] = tradeCap });
		Hold(held);
		// Single quotes in the case strings keep them readable and are turned into JSON's double
		// quotes here.
		BBStoryLink link = Link(token.Replace('\'', '"'));
		link.updateStateForCharacter(Character);
		Assert.Equal(expected, link.type);
	}

	[Theory]
	[InlineData(1, 6, 1, -1, 4, 10)]
	[InlineData(1, 0, -1, 3, 5, 0)]
	[InlineData(1, 0, -1, 9, 5, 4)]
	[InlineData(2, 12, 1, 5, 1, 19)]
	public void AModRollRecordsTheRollAndChangesItsStat(int dice, int baseValue, int multiplier, int stat, int total, int expected)
	{
		TestGame.Fresh();
		Hold(stat < 0 ? "" : "luck:" + stat);
		BBModRollLink link = (BBModRollLink)Link("{\"type\":\"modRollLink\",\"gameID\":\"r\",\"modID\":\"luck\",\"dice\":" + dice + ",\"base\":" + baseValue + ",\"multiplier\":" + multiplier + "}");
		// The roll is recorded as both the gameID and gameID plus the total. With a multiplier of
		// -1, a total of 5 takes luck 9 to 4, but takes luck 3 to 0 rather than -2.
		link.rollDidCompleteWithTotal(total);
		Assert.Equal(expected, Character.inventoryItemQuantity("luck"));
		Assert.Equal(new[] { 1, 1 }, new[] { "r", "r" + total }.Select(Character.inventoryItemQuantity));
	}

	[Theory]
	[InlineData(-100, "DifficultyLevelClassic", null)]
	[InlineData(-101, "DifficultyLevelBookworm", null)]
	[InlineData(-102, "DifficultyLevelNovice", null)]
	[InlineData(-200, null, "moreBooksLink")]
	[InlineData(-300, null, "reviewLink")]
	[InlineData(-900, null, "problemReportLink")]
	public void SpecialTargetsActWithoutTurning(int target, string difficulty, string urlKey)
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		// Cleared first so only the URL this target opens is compared.
		Application.openedURLs.Clear();
		// Negative targets act without turning the page. The -100 to -102 targets store a
		// difficulty pref, and the others open the configured URL. The section stays at 1 in every
		// case.
		Layout.turnto(target);
		TestGame.Run(1);
		Assert.Equal(difficulty ?? "", PlayerPrefs.GetString("BBCharacterCreateDifficulty"));
		Assert.Equal(urlKey == null ? new string[0] : new[] { BBConfigManager.instance.stringForKey(urlKey) }, Application.openedURLs);
		Assert.Equal(1, BBGameController.instance.section.sectionID);
	}

	[Fact]
	public void TheEndOfANonGameBookPlaysTheBoxCheckSound()
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		TestGame.Commands("pref BBSoundEffectsOn 1");
		// Set in the book layer, so the end target plays the click sound in place of the end sound
		// and still returns to the main menu.
		BBConfigManager.instance.addBookConfigEntries(new Hashtable { ["nonGameBook"] = true });
		Layout.turnto(-1);
		TestGame.Run(1);
		Assert.True(Played("buttonClick"));
		Assert.False(Played("theEnd"));
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ANewSectionsConfigReplacesTheTempLayerAndAReflowKeepsCombatsUpdates()
	{
		TestGame.Fresh();
		ArrayList Tokens(int cap) => new ArrayList { new Hashtable { ["type"] = "config", ["value"] = new Hashtable { ["maximumTradesPerSection"] = cap } } };
		BBSection market = new BBSection(4, Tokens(5), null), ford = new BBSection(3, new ArrayList(), null);
		market.applyConfigs();
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { ["ffcombat round key"] = 1 });
		// Applying the same section's configs again, as a reflow does, keeps the temp entry added
		// in between.
		market.applyConfigs();
		Assert.Equal(5, BBConfigManager.instance.intForKey("maximumTradesPerSection"));
		Assert.Equal(1, BBConfigManager.instance.intForKey("ffcombat round key"));
		// Turning to a section with no config drops both the market's cap and the temp entry.
		ford.applyConfigs();
		Assert.Equal(0, BBConfigManager.instance.intForKey("maximumTradesPerSection"));
		Assert.Null(BBConfigManager.instance.stringForKey("ffcombat round key"));
	}

	[Fact]
	public void ASectionPutsLinkWordsFirstAndWithBackButtonsLinksBackToItsSources()
	{
		TestGame.Fresh();
		PlayerPrefs.SetInt("BBShowBackButtons", 1);
		// Each key is a section and its list the sections it links to. Sections 12, 7, 3, 10 and 6
		// all list 5, so they are the sources of 5; section 2 lists only 3 and gets no back link.
		Hashtable map = (Hashtable)BBJSONParser.JsonDecode("{\"12\": [5], \"7\": [5], \"3\": [5, 7], \"10\": [5], \"6\": [4, 5], \"2\": [3]}");
		BBSection section = new BBSection(5, (ArrayList)BBJSONParser.JsonDecode("[{\"type\": \"link\", \"value\": \"on to the tower\", \"section\": 8}]"), map);
		Assert.Equal(new object[] { "on", "to", "the" }, section.tokenList.Cast<object>().Take(3));
		BBStoryLink[] links = section.tokenList.OfType<BBStoryLink>().ToArray();
		// The story link to 8 comes first, then one back link per source in ascending order.
		Assert.Equal(new[] { 8, 3, 6, 7, 10, 12 }, links.Select(l => l.section));
		Assert.Equal("Back to 3", string.Join(" ", links[1].linkWords.Cast<string>()));
	}
}
