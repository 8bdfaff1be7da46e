// The book as the game controller loads it: sections, items and config layers; a section's tokens; the character's items.
using System;
using System.Collections;
using System.Linq;
using Xunit;

public class BookTests
{
	[Fact]
	public void TheMainBookLoadsSectionsItemsAndConfigLayers()
	{
		TestGame.Fresh();
		// Loaded straight through the controller, with no scene, so the book and its config layers
		// can be checked on their own.
		BBGameController.loadMainBook();
		BBBook book = BBGameController.instance.book;
		BBConfigManager config = BBConfigManager.instance;
		Assert.Equal(15, book.sectionMap.Count);
		Assert.NotEmpty(book.sectionWithID(15).tokenList);
		Assert.Equal("Sword", book.gameObjectWithID("sword")["name"]);

		Assert.Equal("The Lantern of Harrow Vale", config.stringForKey("bookTitle"));
		Assert.Equal("provisions", config.stringForKey("healButtonGameID"));
		Assert.True(config.boolForKey("showHints"));
		Assert.Equal("Your pack holds nothing of note.", config.stringForKey("inventory no item"));
		// Applying section 4's configs raises the trade cap to 5. The section's own layer is what
		// sets it, not the book-wide config.
		book.sectionWithID(4).applyConfigs();
		Assert.Equal(5, config.intForKey("maximumTradesPerSection"));
		// Temp entries take priority over the book's value for the same key.
		config.addTempConfigEntries(new Hashtable { { "showHints", false } });
		Assert.False(config.boolForKey("showHints"));

		// After resetBookConfig, keys fall back to their defaults: 0, "", and the default
		// "inventory no item" text replaces the book's wording.
		config.resetBookConfig();
		Assert.Equal(0, config.intForKey("maximumTradesPerSection"));
		Assert.Equal("", config.stringForKey("healButtonGameID"));
		Assert.Equal("Nothing carried", config.stringForKey("inventory no item"));
	}

	[Theory]
	[InlineData(1, "Roll your skill", typeof(BBModRollLink))]
	[InlineData(1, "Take the mark of skill", typeof(BBItemLink))]
	[InlineData(1, "set out on the road", typeof(BBStoryLink))]
	[InlineData(3, "Roll two dice to judge the crossing", typeof(BBRollLink))]
	[InlineData(5, "Fight the wolf", typeof(BBCombatLink))]
	[InlineData(10, "Roll to force it", typeof(BBDifficultyLink))]
	[InlineData(10, "Speak the password", typeof(BBInputLink))]
	public void ASectionsTokensBecomeWordsTagsAndTheLinksClass(int sectionID, string words, Type linkClass)
	{
		TestGame.Fresh();
		BBGameController.instance.changeSection(sectionID);
		ArrayList tokens = BBGameController.instance.section.tokenList;
		// The link is matched by its words joined with spaces. Single fails if no link matches or
		// more than one does.
		BBStoryLink link = tokens.OfType<BBStoryLink>().Single(l => string.Join(" ", l.linkWords.Cast<string>()) == words);
		Assert.Equal(linkClass, link.GetType());
		string[] split = words.Split(' ');
		int at = tokens.IndexOf(link);
		// A link's words other than the last sit just before it as plain string tokens. For
		// example, "Fight the wolf" gives "Fight", "the", then the link object, so the slice of
		// length n-1 before the link must equal the first n-1 words.
		Assert.Equal(split.Take(split.Length - 1), tokens.GetRange(at - split.Length + 1, split.Length - 1).Cast<string>());

		// Markup tokens stay Hashtables tagged by "type": paragraph breaks and fonts remain, while
		// text and config tags must not survive loading.
		string[] tags = tokens.OfType<Hashtable>().Select(t => (string)t["type"]).Distinct().ToArray();
		Assert.Contains("parabreak", tags);
		Assert.Contains("font", tags);
		Assert.DoesNotContain("text", tags);
		Assert.DoesNotContain("config", tags);
		// Every remaining string token must be a single word, with no spaces or newlines.
		Assert.DoesNotContain(tokens.OfType<string>(), w => w.Contains(' ') || w.Contains('\n'));
	}

	[Fact]
	public void TheCharacterAddsToAHeldItemAndDropsItAtZero()
	{
		TestGame.Fresh();
		BBGameController.loadMainBook();
		BBGameController.instance.resetCharacter();
		BBCharacter c = BBGameController.instance.character;
		Assert.Equal(0, c.inventoryItemQuantity("sword"));
		c.pickupItemWithID("sword", 1);
		c.pickupItemWithID("rope", 1);
		// A second pickup of the sword merges into the held one. The quantity becomes 3 while
		// pickupOrder stays 1, and rope, picked up in between, is 2.
		c.pickupItemWithID("sword", 2);
		c.pickupItemWithID("secretMark", 1);
		BBInventoryItem sword = c.inventoryItem("sword");
		Assert.Equal(("Sword", "damage", 3, 1), (sword.name, sword.type, sword.quantity, sword.pickupOrder));
		Assert.Equal(2, c.inventoryItem("rope").pickupOrder);
		Assert.Equal("hidden", c.inventoryItem("secretMark").type);

		// Dropping 2 of 3 leaves 1. Dropping the last one removes the item, and its quantity then
		// reads 0 rather than failing.
		c.dropItemWithID("sword", 2);
		Assert.Equal(1, c.inventoryItemQuantity("sword"));
		c.dropItemWithID("sword", 1);
		Assert.Null(c.inventoryItem("sword"));
		Assert.Equal(0, c.inventoryItemQuantity("sword"));
	}
}
