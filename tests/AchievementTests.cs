// Achievements: pop-ups, counts kept across a restart, the wall, the gallery and the restore button.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class AchievementTests
{
	/// <summary>
	/// Read on every access rather than cached, so each use sees the controller instance that is
	/// current after TestGame.Fresh or a scene load.
	/// </summary>
	static BBAchievementController Achievements => BBAchievementController.instance;

	/// <summary>The achievement pop-up's text while it shows, else null.</summary>
	static string Popped()
	{
		// Visibility is judged by the pop-up's x scale. A positive scale means it is showing and
		// its label is returned. A scale of zero means hidden and gives null, so callers can
		// assert that nothing is on screen.
		BBAchievementPopup p = GameObject.Find("BBAchievementPopup").GetComponent<BBAchievementPopup>();
		return p.transform.localScale.x > 0 ? p.achievementLabel.text : null;
	}

	[Fact]
	public void RolledScoresPopReadyWhichTheWallShowsAfterARestartAndARestoredPictureOpensInTheGallery()
	{
		string dir = TestGame.Fresh();
		TestGame.Boot();
		TestGame.Commands("scene newGame");
		string shown = null;
		// Each pass taps the first active link and closes the result with the pop-up's first
		// button. Only the last pass's output is kept, because the Ready pop-up is expected after
		// the third roll.
		for (int i = 0; i < 3; i++) shown = TestGame.Commands("tap Autoplay_activeLink 0", "show", "tap popupButton0");
		Assert.Contains("achievementText: Achievement: Ready: roll all your scores", shown);

		StringWriter o = new StringWriter();
		// A second host run in the same directory acts as a restart, so the gained count must come
		// back from what the first run stored. The script shows the wall, puts one Game Center id
		// in the pref, taps restore, then opens the gallery.
		Host.Run(new StringReader("show\npref BBGameCenterAchievementsGained HOH_201\ntap restoreAchievements\nscene mainMenu\ntap galleryButton 0\nshow\n"), o, dir);
		// Only output printed before the echoed pref command is kept. That is the wall as the
		// restart left it, before the restore adds anything.
		string wall = o.ToString().Split("> pref")[0];
		// Assert.Single fails on zero or on several matching lines, so the Ready thumbnail must
		// appear exactly once.
		Assert.Single(wall.Split('\n'), l => l == "thumbnail: sprite achReady");
		Assert.DoesNotContain("achievementName: Ready\n", wall);
		Assert.Contains("achievementName: First Blood\n", wall);
		// Checked against the whole output, because the gallery is only shown after the restore.
		Assert.Contains("imageCanvas: texture gate_col", o.ToString());
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(4, false)]
	[InlineData(5, true)]
	public void TradesGainHagglerAtItsCountAndItPopsPastAnUnknownOne(int trades, bool gained)
	{
		TestGame.Fresh();
		TestGame.Load("mainMenu");
		// Popping an unknown id first must not block the queue: the Haggler pop-up is still
		// expected to show afterwards.
		BBAchievementPopup.popupWithAchievement("bogus");
		BBCharacter hero = new BBCharacter();
		// Each call adds one to tradeWasMade. The cases 4 and 5 sit on either side of the count of
		// five, so four trades gain nothing and pop nothing.
		for (int i = 0; i < trades; i++) hero.pickupItemWithID("tradeWasMade", 1);
		Assert.Equal(gained, Achievements.hasGainedAchievement("achHaggler"));
		Assert.Equal(gained ? "Achievement: Haggler: make five trades" : null, Popped());
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AWinPopsHeroThenClassicHeroOnlyForAClassicCharacterAndNeitherTwice(bool classic)
	{
		TestGame.Fresh();
		TestGame.Load("mainMenu");
		BBCharacter hero = new BBCharacter();
		if (classic) hero.pickupItemWithID("DifficultyLevelClassic", 1);
		hero.pickupItemWithID("fightWyrmWIN", 1);
		// Both are gained at once, in the book's (unordered) record order; the second waits its turn.
		string first = Popped();
		// The wait is long enough for the first pop-up to leave and a queued second one to show.
		// In the non-classic case, where nothing is queued, Popped() gives null here.
		TestGame.Run(5.2f);
		// Nulls are dropped and the rest sorted by length, which makes the comparison independent
		// of pop order. The Hero text is shorter than the Classic Hero text, so it always comes
		// first.
		string[] popped = new[] { first, Popped() }.Where(t => t != null).OrderBy(t => t.Length).ToArray();
		Assert.Equal(classic ? new[] { "Achievement: Hero: defeat the marsh wyrm", "Achievement: Classic Hero: win on the classic level" }
			: new[] { "Achievement: Hero: defeat the marsh wyrm" }, popped);
		Assert.Equal(classic, Achievements.hasGainedAchievement("achClassicWin"));
		TestGame.Run(5);
		// A second win after the pop-ups have gone must show nothing new, and the ACH105 count
		// must stay at 1.
		hero.pickupItemWithID("fightWyrmWIN", 1);
		TestGame.Run(1);
		Assert.Null(Popped());
		Assert.Equal(1, Achievements.itemCount("ACH105"));
	}

	[Theory]
	[InlineData(false, "achWolfSlayer,achReady,bogus", "achHero,achWolfSlayer,achReady,,,")]
	[InlineData(true, "achWolfSlayer", "achHero,achReady,achFirstBlood,achWolfSlayer,achHaggler,achClassicWin")]
	public void TheWallFillsItsButtonsInTheConfiguredOrderAroundAPinnedOne(bool autoSort, string order, string expected)
	{
		TestGame.Fresh();
		Application.LoadLevel("mainMenu");
		Engine.Frames(1);
		// Set after one frame of the main menu, so the buttons already exist but are filled from
		// these values.
		BBConfigManager.instance.addTempConfigEntries(new Hashtable { ["autoSortAchievements"] = autoSort, ["achievementOrder"] = order });
		BBAchievementButton[] buttons = Object.FindObjectsOfType(typeof(BBAchievementButton)).Cast<BBAchievementButton>().ToArray();
		// Pinning the first button before the next frame checks that a preset id is kept in place.
		// With autoSort off, the configured order fills the following buttons: the unknown "bogus"
		// is skipped and leftover buttons get "". With autoSort on, all six buttons fill and the
		// configured order does not decide the result.
		buttons[0].achievementID = "achHero";
		TestGame.Run(1);
		Assert.Equal(expected, string.Join(",", buttons.Select(b => b.achievementID)));
		// A button is expected to be active exactly when it carries a non-empty id.
		Assert.All(buttons, b => Assert.Equal(b.achievementID != "", b.gameObject.activeSelf));
	}

	[Fact]
	public void RestoreGainsTheListedAchievementsWithoutPopupsAndLogsUnknownOnes()
	{
		TestGame.Fresh();
		TestGame.Load("mainMenu");
		// A comma-separated list mixing two valid ids with an unknown HOH id and a malformed
		// entry. The valid ones are expected to be gained and the other two to be logged one by
		// one.
		PlayerPrefs.SetString("BBGameCenterAchievementsGained", "HOH_101,HOH_999,junk,HOH_202");
		string log = TestGame.Logged("tap restoreAchievements");
		Assert.True(Achievements.hasGainedAchievement("achReady"));
		Assert.True(Achievements.hasGainedAchievement("imgTower"));
		Assert.Contains("BAD GCID: HOH_999", log);
		Assert.Contains("BAD GCID: junk", log);
		// Restoring is silent: no pop-up is showing afterwards.
		Assert.Null(Popped());
	}
}
