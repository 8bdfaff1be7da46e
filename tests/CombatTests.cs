// Combat: a fight link through the host, then the rules of BBFFCombatController with chosen dice.
using System.Collections;
using UnityEngine;
using Xunit;

public class CombatTests
{
	/// <summary>A new game scene whose character holds these stats (and items).</summary>
	static BBCharacter NewGame(int skill, int stamina, int luck, params string[] items)
	{
		TestGame.Fresh();
		TestGame.Boot();
		TestGame.Commands("scene newGame");
		BBCharacter ch = BBGameController.instance.character;
		ch.pickupItemWithID("skill", skill);
		ch.pickupItemWithID("stamina", stamina);
		ch.pickupItemWithID("luck", luck);
		foreach (string item in items) ch.pickupItemWithID(item, 1);
		return ch;
	}

	/// <summary>Starts a fight against the book's enemies with this JSON as temp config; the intro popup is up.</summary>
	static BBFFCombatController Fight(string config, params string[] enemies)
	{
		// The temp layer has to be in place before startCombat, so the fight reads these values
		// from its start.
		BBConfigManager.instance.addTempConfigEntries((Hashtable)BBJSONParser.JsonDecode(config));
		BBFFCombatController c = (BBFFCombatController)Object.FindObjectOfType(typeof(BBFFCombatController));
		// The link is built by hand: "fightTest" is the gameID that the result items are named
		// from (fightTest, fightTestWIN, fightTestESCAPE, and so on), and enemyID lists the book's
		// enemies in order.
		c.startCombat(new BBCombatLink(new Hashtable { { "value", "Fight" }, { "section", 5 }, { "gameID", "fightTest" }, { "enemyID", new ArrayList(enemies) } }));
		// One second of game time lets the intro pop-up come up before any round is played.
		TestGame.Run(1);
		return c;
	}

	/// <summary>One round with these dice (player's two, enemy's two); what the screen shows after it.</summary>
	static string Round(BBFFCombatController c, int p1, int p2, int e1, int e2)
	{
		// Dice are passed as the player's two followed by the enemy's two, which skips the dice
		// animation.
		c.rollDidFinishWithValues(new ArrayList { p1, p2, e1, e2 });
		TestGame.Run(2);
		return TestGame.Commands("show");
	}

	[Fact]
	public void FightLinkBeatsBothBanditsAndOpensTheWinLink()
	{
		BBCharacter ch = NewGame(30, 20, 9);
		(Object.FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout).linkActionTo(8);
		TestGame.Run(3);
		string s = TestGame.Commands(TestGame.ActiveLink("Fight the bandits"), "show");
		Assert.Contains("enemyName: Bandit Archer", s);
		Assert.Contains("nextEnemyName: Bandit Captain", s);
		bool fell = false, slashFaded = false;
		for (int i = 0; i < 12 && !s.Contains("[Continue]"); i++)
		{
			s = TestGame.Commands("tap popupButton0", "show");
			Assert.Contains("characterStamina: 20", s);
			slashFaded |= s.Contains("enemySlash: sprite slash (alpha");
			if (s.Contains("popup: Bandit Archer falls, and Bandit Captain steps forward."))
			{
				fell = true;
				Assert.Contains("enemyName: Bandit Captain", s);
			}
		}
		Assert.True(fell && slashFaded);
		Assert.Contains("popup: You have won the fight.", s);
		Assert.DoesNotContain("enemySlash", TestGame.Commands("wait 1", "show"));
		TestGame.Commands("tap popupButton0");
		Assert.DoesNotContain("enemyName", TestGame.Commands("show"));
		Assert.Equal(1, ch.inventoryItemQuantity("fightBanditsWIN"));
		TestGame.ActiveLink("down into the cellar");
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData("\"ffplayer damage\": 6, \"ffcombat max round count\": 1", 6, 1, 10, "WIN", 10)]
	[InlineData("\"ffcombat max round count\": 1", 1, 6, 2, "LOSE", 0)]
	[InlineData("\"ffcombat max round count\": 1", 1, 6, 10, "DRAW", 4)]
	[InlineData("\"ffplayer damage\": 5, \"ffcombat min enemy life\": 1", 6, 1, 10, "DRAW", 10)]
	[InlineData("\"ffcombat min player life\": 4", 1, 6, 10, "DRAW", 4)]
	[InlineData("\"ffcombat draw when player is damaged\": true, \"ffcombat player hit count max\": 1", 1, 6, 10, "DRAW", 4)]
	[InlineData("\"ffplayer damage\": 2, \"ffcombat draw when enemy is damaged\": true, \"ffcombat enemy hit count max\": 1", 6, 1, 10, "DRAW", 10)]
	public void FightEndsByWinThenLoseThenEachDrawRule(string config, int playerDie, int enemyDie, int stamina, string outcome, int staminaAfter)
	{
		BBCharacter ch = NewGame(7, stamina, 7);
		// Enemy damage 6 and offset 0 make each case's numbers exact. A losing round costs 6:
		// stamina 10 becomes 4, or 2 becomes 0. Player damage 6 kills the 6-stamina wolf, but
		// damage 5 leaves it at 1, and the min enemy life of 1 turns that into a draw.
		BBFFCombatController c = Fight("{\"ffenemy damage\": 6, \"ffenemy skill offset\": 0, " + config + "}", "wolf");
		Round(c, playerDie, playerDie, enemyDie, enemyDie);
		TestGame.Commands("tap popupButton0");
		Assert.Equal(1, ch.inventoryItemQuantity("fightTest" + outcome));
		// Besides the outcome item, the plain gameID item is expected once, whatever the outcome.
		Assert.Equal(1, ch.inventoryItemQuantity("fightTest"));
		Assert.Equal(staminaAfter, ch.inventoryItemQuantity("stamina"));
	}

	[Fact]
	public void NullifierTakesAHitInsteadOfStamina()
	{
		// The shield takes the first enemy hit in place of stamina and is used up. The second hit
		// then costs the default 2: 10 becomes 8.
		BBCharacter ch = NewGame(7, 10, 7, "shield");
		BBFFCombatController c = Fight("{\"ffenemy skill offset\": 0}", "wolf");
		Assert.Contains("characterStamina: 10", Round(c, 1, 1, 6, 6));
		Assert.Equal(0, ch.inventoryItemQuantity("shield"));
		Assert.Contains("characterStamina: 8", Round(c, 1, 1, 6, 6));
	}

	[Theory]
	[InlineData(6, 1, 3, "enemyStamina: 2", "Lucky! Your blow does 2 more damage.")]
	[InlineData(6, 1, 4, "enemyStamina: 5", "Unlucky! Your foe gets 1 stamina back.")]
	[InlineData(1, 6, 3, "characterStamina: 9", "Lucky! You get 1 stamina back.")]
	[InlineData(1, 6, 4, "characterStamina: 7", "Unlucky! You lose 1 more stamina.")]
	public void LuckAfterAHitAppliesItsOffsetAndCostsOneLuck(int player, int enemy, int luckDie, string sheet, string message)
	{
		NewGame(7, 10, 7);
		BBFFCombatController c = Fight("{\"ffenemy skill offset\": 0}", "wolf");
		Assert.Contains("[Test your luck]", Round(c, player, player, enemy, enemy));
		// The second luck die is fixed at 4, so the first die decides the test against luck 7: 3 +
		// 4 = 7 is lucky and 4 + 4 = 8 is unlucky. From a 2-point hit, the wolf's 6 drops to 4,
		// then to 2 when lucky or back up to 5 when unlucky. The player's 10 drops to 8, then to 9
		// or 7.
		c.luckDidFinishWithValues(new ArrayList { luckDie, 4 });
		TestGame.Run(1.5f);
		string s = TestGame.Commands("show");
		Assert.Contains(sheet, s);
		Assert.Contains("popup: " + message, s);
		// Every test, lucky or not, costs one luck: 7 becomes 6.
		Assert.Contains("characterLuck: 6", s);
	}

	[Fact]
	public void LuckWrittenBackWithACharmHeldKeepsItsBaseWithoutTheBonus()
	{
		BBCharacter ch = NewGame(7, 10, 7, "luckyCharm");
		ch.refreshStats();
		// The charm's bonus of one makes luck 8 during the fight. The lucky test (1 + 1) spends
		// one, and the second round of equal dice uses up the two-round limit. Luck is expected at
		// 7 after the fight, and another refreshStats must leave it at 7.
		BBFFCombatController c = Fight("{\"ffenemy skill offset\": 0, \"ffcombat max round count\": 2}", "wolf");
		Round(c, 6, 6, 1, 1);
		c.luckDidFinishWithValues(new ArrayList { 1, 1 });
		TestGame.Run(1.5f);
		Round(c, 1, 1, 1, 1);
		TestGame.Commands("tap popupButton0");
		Assert.Equal(7, ch.inventoryItemQuantity("luck"));
		ch.refreshStats();
		Assert.Equal(7, ch.inventoryItemQuantity("luck"));
	}

	[Fact]
	public void EscapeFromItsRoundCostsDamageAndTheEnemyKeepsItsStamina()
	{
		BBCharacter ch = NewGame(7, 10, 7);
		// Escape is only offered from round 2. Round 1, won by the player, takes the wolf from 6
		// to 4. Round 2 is a tie, which leaves the escape button, popupButton1, open.
		BBFFCombatController c = Fight("{\"allowCombatEscape\": true, \"ffcombat escape round\": 2, \"ffenemy skill offset\": 0, \"combat continues from previous\": true}", "wolf");
		Assert.Contains("enemyStamina: 6", TestGame.Commands("show"));
		Assert.DoesNotContain("[Escape]", Round(c, 6, 6, 1, 1));
		string s = Round(c, 3, 3, 3, 3);
		Assert.Matches(@"\[Escape\] \(tap (popupButton1)\)", s);
		s = TestGame.Commands("tap popupButton1", "show");
		Assert.Contains("popup: You flee, and Grey Wolf strikes as you go: you lose 2 stamina.", s);
		Assert.Contains("characterStamina: 8", s);
		TestGame.Commands("tap popupButton0");
		Assert.Equal(1, ch.inventoryItemQuantity("fightTestESCAPE"));
		Assert.Equal(8, ch.inventoryItemQuantity("stamina"));
		// Because the combat continues from previous, the wolf's remaining 4 stamina is stored
		// under a per-enemy item.
		Assert.Equal(4, ch.inventoryItemQuantity("BBPreviousCombatStamina_wolf"));

		// The second fight finds the same controller, so c is still the right one. It starts the
		// wolf at the stored 4, and one more winning round stores 2.
		Fight("{\"combat continues from previous\": true}", "wolf");
		Assert.Contains("enemyStamina: 4", TestGame.Commands("show"));
		Round(c, 6, 6, 1, 1);
		Round(c, 3, 3, 3, 3);
		TestGame.Commands("tap popupButton1", "tap popupButton0");
		Assert.Equal(2, ch.inventoryItemQuantity("BBPreviousCombatStamina_wolf"));
	}

	[Fact]
	public void RoundConfigUpdateChangesTheSkillsFromItsRoundAndKeepsTheWeapon()
	{
		NewGame(10, 10, 7, "sword");
		// The round-1 update is itself a JSON string, hence the doubled escaping of its inner
		// quotes.
		BBFFCombatController c = Fight("{\"ffenemy skill offset\": 0, \"ffcombat config update round 1\": \"{\\\"ffenemy skill offset\\\": 3}\"}", "wolf");
		// The round and its luck test are judged with the round's own skills, though the update makes the enemy stronger.
		string s = Round(c, 1, 1, 2, 2);
		// In round 1 the enemy still has offset 0: skill 7 plus dice 2 + 2. The player's 11 + 2 =
		// 13 beats that 11, so the player hits and the luck test follows.
		Assert.Contains("enemySkillRollNumbers: 7 + 4 =", s);
		c.luckDidFinishWithValues(new ArrayList { 1, 1 });
		TestGame.Run(1.5f);
		Assert.Contains("popup: Lucky! Your blow does 2 more damage.", TestGame.Commands("show"));
		s = Round(c, 1, 1, 1, 1);
		// From round 2 the update applies: the enemy shows 7 + 3 = 10. The player keeps skill 10
		// plus the sword's 1.
		Assert.Contains("playerSkillRollNumbers: 11 + 2 =", s);
		Assert.Contains("enemySkillRollNumbers: 10 + 2 =", s);
	}
}
