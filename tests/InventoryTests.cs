/*
 * Checks the character's inventory in two ways: through the new-game menu screen, with its listed
 * items, usable provisions and stat labels, and directly on a BBCharacter built after loading the
 * main book. The direct checks cover merged pickups and their first-pickup order, bonuses from
 * held items being undone before they are reapplied, and bestDamage's choice between damage items.
 */
using System.Collections;
using System.Linq;
using Xunit;

public class InventoryTests
{
	static BBCharacter NewCharacter()
	{
		TestGame.Fresh();
		BBGameController.loadMainBook();
		return new BBCharacter();
	}

	[Fact]
	public void TheMenuShowsTheInventoryAndAProvisionIsEaten()
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		BBCharacter c = BBGameController.instance.character;
		c.pickupItemWithID("skill", 8);
		c.pickupItemWithID("skillMax", 12);
		c.pickupItemWithID("stamina", 10);
		c.pickupItemWithID("provisions", 2);
		c.pickupItemWithID("sword", 1);
		// refreshStats applies held items' bonuses. The sword is expected to lift the shown fight
		// skill from 8 to 9 against the max of 12.
		c.refreshStats();
		string shown = TestGame.Commands("tap navStrip", "tap menuButton", "show");
		Assert.Contains("inventoryList_damage: Sword 1D6+1", shown);
		Assert.Contains("inventoryList_item: Your pack holds nothing of note.", shown);
		Assert.Contains("usableButton: Provisions:2/4", shown);
		Assert.Contains("fightSkill: 9/12", shown);

		// Eating one provision restores 4 stamina: 10 becomes 14 and provisions go from 2 to 1.
		shown = TestGame.Commands("tap usableButton 0", "show");
		Assert.Contains("staminaValue: 14", shown);
		Assert.Contains("Stamina x14", shown);
		Assert.Contains("usableButton: Provisions:1/4", shown);
		Assert.DoesNotContain("error", shown);
	}

	[Fact]
	public void TheStatLabelsShowARollMadeByTappingItsLink()
	{
		TestGame.Fresh();
		TestGame.Load("newGame");
		// Rolls skill by tapping its link, then opens the menu. No skillMax is held, so the label
		// is expected as "skill/0".
		string shown = TestGame.Commands("pref BBQuickdiceOn 1", "tap Autoplay_activeLink 0", "tap popupButton0", "tap navStrip", "tap menuButton", "show");
		int skill = BBGameController.instance.character.inventoryItemQuantity("skill");
		Assert.Contains("Skill x" + skill, shown);
		Assert.Contains("skillValue: " + skill + "/0", shown);
	}

	[Fact]
	public void PickupsMergeKeepTheirOrderAndHiddenAndRollItemsAreNotListed()
	{
		BBCharacter c = NewCharacter();
		c.pickupItemWithID("rope", 1);
		c.pickupItemWithID("skillMax", 12);
		c.pickupItem(new BBInventoryItem("fordRoll", "roll", "fordRoll"));
		// Rope is picked up again last, but it merges into the first rope. So the count is 2 and
		// rope keeps first place in the list.
		foreach (string id in new[] { "sword", "trailMap", "compass", "rope" }) c.pickupItemWithID(id, 1);
		Assert.Equal(2, c.inventoryItemQuantity("rope"));
		Assert.Equal(0, c.inventoryItemQuantity("pearl"));
		ArrayList listed = BBInventorySorter.filteredList(c, new[] { "item", "damage", "hidden", "roll" });
		// The listing keeps pickup order. It leaves out the skillMax stat and the roll-type
		// fordRoll.
		Assert.Equal(new[] { "rope", "sword", "trailMap", "compass" }, listed.Cast<BBInventoryItem>().Select(i => i.gameID));
	}

	[Fact]
	public void BonusesAreUndoneBeforeTheyAreAppliedAgain()
	{
		BBCharacter c = NewCharacter();
		c.pickupItemWithID("luck", 8);
		// The bonus comes from the book's record.
		c.pickupItem(new BBInventoryItem("luckyCharm", "item", "Lucky charm"));
		c.refreshStats();
		// Refreshing twice must not stack the charm's bonus: 8 plus one is 9, not 10.
		c.refreshStats();
		Assert.Equal(9, c.inventoryItemQuantity("luck"));
		// Bought luck goes onto the base: 8 + 2, plus the bonus, gives 11.
		c.pickupItemWithID("luck", 2);
		c.refreshStats();
		Assert.Equal(11, c.inventoryItemQuantity("luck"));
		// Dropping the charm and refreshing takes the bonus back off: 11 becomes 10.
		c.dropItemWithID("luckyCharm", 1);
		c.refreshStats();
		Assert.Equal(10, c.inventoryItemQuantity("luck"));
		Assert.Null(c.inventoryItem("luckyCharm"));
	}

	[Theory]
	[InlineData(1, 0, 1, 1)]
	[InlineData(1, 1, 2, 0)]
	public void BestDamageHasTheMostDiceThenTheHighestBase(int weakDice, int weakBase, int strongDice, int strongBase)
	{
		// With no damage item held, bestDamage gives null.
		Assert.Null(NewCharacter().bestDamage());
		// The inventory is a Hashtable: over several pairs the two meet in both orders.
		for (int i = 0; i < 8; i++)
		{
			BBCharacter c = new BBCharacter();
			// A stat item with 9 dice must be ignored because it is not a damage item. The cases
			// check that 1D6+1 beats 1D6+0 (same dice, higher base) and that 2D6+0 beats 1D6+1
			// (more dice win first).
			c.pickupItem(new BBInventoryItem("stat" + i, "stat", "stat") { diceValue = 9 });
			c.pickupItem(new BBInventoryItem("weak" + i, "damage", "weak") { diceValue = weakDice, baseValue = weakBase });
			c.pickupItem(new BBInventoryItem("strong" + i, "damage", "strong") { diceValue = strongDice, baseValue = strongBase });
			Assert.Equal("strong", c.bestDamage().name);
		}
	}
}
