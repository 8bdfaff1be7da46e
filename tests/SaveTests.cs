// Saving, continuing and bookmarks.
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void ThreeSectionsGiveThreeBookmarksOneGoesBackToItsSaveAndARestartContinuesTheNewest()
	{
		// The returned data directory is reused later to start a second run on the same saves.
		string dir = TestGame.Fresh();
		TestGame.Boot();
		TestGame.Commands("scene newGame");
		// Swiping up and tapping the menu button opens the menu, which has no bookmarks yet. It is
		// then closed again.
		Assert.Contains("bookmarkNote: No bookmarks yet", TestGame.Commands("swipe up", "tap menuButton", "show", "tap closeMenuButton", "swipe up"));
		// Six rounds of tapping the first active link and confirming its popup set up the state
		// that the named links below need.
		for (int i = 0; i < 6; i++) TestGame.Commands("tap Autoplay_activeLink 0", "tap popupButton0");
		foreach (string words in new[] { "set out on the road", "Go straight to the ford", "Roll two dice to judge the crossing" })
			TestGame.Commands(TestGame.ActiveLink(words));
		TestGame.Commands("tap popupButton0");
		BBCharacter hero = BBGameController.instance.character;
		Assert.Equal(1, hero.inventoryItemQuantity("fordRoll"));

		string menu = TestGame.Commands("swipe up", "tap menuButton", "show");
		// Bookmarks are listed newest first. Bookmark taps count from 0 in this order, so
		// "bookmark 2" is the third entry, section 1.
		Assert.Contains("bookmark: 3\nbookmark: 2\nbookmark: 1\n", menu);
		Assert.DoesNotContain("bookmarkNote", menu);
		Assert.Contains("popup: Go back to the bookmark at section 1?", TestGame.Commands("tap bookmark 2", "show"));
		// popupButton1 declines the jump, so the reader stays in section 3.
		Assert.Contains("(section 3)", TestGame.Commands("tap popupButton1", "show"));

		string back = TestGame.Commands("tap bookmark 2", "tap popupButton0", "show");
		Assert.Contains("page 1 of 2 (section 1)", back);
		Assert.DoesNotContain("closeMenuButton", back);
		hero = BBGameController.instance.character;
		// Going back restores the section 1 save: the ford roll taken later is gone, and the
		// earlier luck roll remains.
		Assert.Equal(0, hero.inventoryItemQuantity("fordRoll"));
		Assert.Equal(1, hero.inventoryItemQuantity("rollLuck"));
		BBSimpleFader fader = GameObject.Find("SimpleFader").GetComponent<BBSimpleFader>();
		// After the jump the fader must be fully clear, with its camera off, or it would cover the
		// page.
		Assert.False(fader.fadeCamera.enabled);
		Assert.Equal(0, fader.renderer.material.color.a);
		Assert.Empty(Engine.errors);

		StringWriter o = new StringWriter();
		// A new run on the same data directory must continue in section 3.
		Host.Run(new StringReader("scene game\nshow\n"), o, dir);
		Assert.Contains("(section 3)", o.ToString());
	}

	[Fact]
	public void ARestoredSaveHoldsTheItemsAndSectionItWasSavedWithAndASaveAgainIsTheNewest()
	{
		string dir = TestGame.Fresh();
		BBGameController game = BBGameController.instance;
		// Section 4 is saved with a sword and 3 provisions. A charm is then added, one provision
		// dropped, and section 5 saved.
		game.changeSection(4);
		game.character.pickupItemWithID("sword", 1);
		game.character.pickupItemWithID("provisions", 3);
		game.autoSave();
		game.character.pickupItemWithID("luckyCharm", 1);
		game.character.dropItemWithID("provisions", 1);
		game.changeSection(5);
		game.autoSave();

		// Saves are named by their section ID as a string.
		game.loadSavedGame("4");
		Assert.Equal((4, 4), (game.section.sectionID, game.character.currentSectionID));
		Assert.Equal(0, game.character.inventoryItemQuantity("luckyCharm"));
		BBInventoryItem food = game.character.inventoryItem("provisions"), sword = game.character.inventoryItem("sword");
		Assert.Equal((3, "usable", "stamina", 4), (food.quantity, food.type, food.statID, food.statValue));
		Assert.Equal(("damage", "Sword", 1, 1), (sword.type, sword.name, sword.diceValue, sword.baseValue));
		// Names are listed newest first.
		Assert.Equal(new ArrayList { "5", "4" }, game.saveGameController.saveGameNames());

		// Saving again in section 4 makes it the newest, so a new setup on the same directory
		// resumes there.
		game.autoSave();
		Host.Setup(dir);
		Assert.Equal(4, BBGameController.instance.character.currentSectionID);
	}
}
