/*
 * Runs a dice combat screen in which the player fights the enemies listed on a story link one
 * after another, each side's attack being its skill plus two dice. startCombat loads the player's
 * stats from inventory and config, loads the first enemy through setEnemy and opens a popup whose
 * buttons call playerAttack, combatEscape or combatLuck by name. Dice results come back through
 * rollDidFinishWithValues or luckDidFinishWithValues, which change stamina and schedule timed
 * label updates with Invoke. Those chains end in showContinuePopup or showLuckStep3, which decide
 * win, lose, draw or another round. Each ending popup leads to finalTap, which writes the results
 * back to the character and returns control to the master layout.
 */
using UnityEngine;
using System.Collections;

public class BBFFCombatController : MonoBehaviour {
	/// <summary>
	/// Looked up by name in lateLoad. It performs the animated rolls and is reset before each
	/// result popup.
	/// </summary>
	BBDiceThrower diceThrower;
	BBMasterLayout masterLayout;

	GameObject soundFX;
	
	/// <summary>
	/// Set in startCombat before setEnemy runs, because setEnemy, the round config update and
	/// damage nullifying all read it.
	/// </summary>
	BBCharacter character;

	public UILabel characterStaminaLabel;
	public UILabel characterSkillLabel;
	public UILabel characterLuckLabel;
	public UILabel enemyStaminaLabel;

	public UILabel enemyNameLabel;
	public UILabel enemySkillLabel;

	public UILabel playerAttackPower;
	public UILabel enemyAttackPower;

	public UILabel playerAttackPowerLabel;
	public UILabel enemyAttackPowerLabel;

	public UILabel playerSkillRollText;
	public UILabel playerSkillRollNumbers;
	public UILabel enemySkillRollText;
	public UILabel enemySkillRollNumbers;

	public UILabel luckyTitle;
	public UILabel luckyOrUnlucky;
	public UILabel luckyNote;

	public UILabel nextEnemyTitle;
	public UILabel nextEnemyName;

	/// <summary>
	/// Written by luckDidFinishWithValues and read later by showLuckStep1 and showLuckStep2, which
	/// run through Invoke after a delay.
	/// </summary>
	private bool playerLucky;

	public BBDieViewer playerDice1;
	public BBDieViewer playerDice2;
	public BBDieViewer enemyDice1;
	public BBDieViewer enemyDice2;
	
	/// <summary>
	/// The luck die color replaces the player die color during a luck test; resetDice puts the
	/// normal colors back.
	/// </summary>
	public Color luckDieColor = Color.gray;
	public Color playerDieColor = Color.gray;
	public Color enemyDieColor = Color.gray;

	/// <summary>
	/// Each skill is the base value plus a config offset, and the player's also includes the best
	/// damage item's baseValue.
	/// </summary>
	int playerSkill = 0;
	int enemySkill = 0;

	/// <summary>
	/// These hold the two-dice sums from the last attack roll. The luck steps and showSlash reuse
	/// them, so a luck test always judges the last attack.
	/// </summary>
	int playerRollTotal = 0;
	int enemyRollTotal = 0;
	/// <summary>
	/// These are working copies during the fight; only applyResultsToCharacter writes stamina and
	/// luck back to the character.
	/// </summary>
	int playerStamina = 0;
	int playerLuck = 0;
	int enemyStamina = 0;

	string enemyID;

	public float diceScaleFactor = 0.5f;

	public GameObject enemySlash;
	public GameObject playerSlash;

	
	/// <summary>
	/// Index into storyLink.enemies for the enemy being fought.
	/// </summary>
	int enemyIndex = 0;

	/// <summary>
	/// roundCount selects the per-round config, the draw limit and the escape limit. The hit
	/// counters add up over the whole fight and are not reset when the next enemy comes in.
	/// </summary>
	int roundCount = 0;
	int enemyHit = 0;
	int playerHit = 0;

	BBCombatLink storyLink;
	Hashtable enemyRecord;

	/// <summary>
	/// Outcome suffix passed to pickupLinkItem. It is set by checkWin, checkLose, showDraw and
	/// combatEscapeStep0, and it stays "WIN" unless one of them changes it.
	/// </summary>
	string linkItemSuffix = "WIN";

	public void Start()
	{
		// Finding other scene objects is left to lateLoad.
		BBNotificationServer.instance.registerForLateLoad(gameObject);
	}

	
	public void lateLoad()
	{
		if (soundFX == null)
		{
			soundFX = GameObject.Find("SoundFX");
		}
		
		diceThrower = GameObject.Find("DiceThrower").GetComponent<BBDiceThrower>();
		masterLayout = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();

		// Any failed lookup stops here, before resetDice, so the dice view is not cleared.
		if (diceThrower == null) { Debug.Log("CANNOT FIND DiceThrower!!"); return; }
		if (masterLayout == null) { Debug.Log("CANNOT FIND masterLayout!!"); return; }

		// Hides dice, slashes and result labels so the sheet starts blank.
		resetDice();
	}


	/// <summary>
	/// Copies the working stats into the labels. The enemy name goes through a setLabelContent
	/// message, so a name label without that receiver shows nothing new. The next-opponent preview
	/// appears only while a later enemy exists: with three enemies and enemyIndex 1, 1 &lt; 2 and
	/// enemy 2 is previewed; at index 2 the preview stays hidden.
	/// </summary>
	public void updateLabels()
	{
		characterStaminaLabel.text = string.Empty + playerStamina;
		characterSkillLabel.text = string.Empty + playerSkill;
		characterLuckLabel.text = string.Empty + playerLuck;

		enemyNameLabel.gameObject.SendMessage("setLabelContent", enemyRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		
		enemyStaminaLabel.text = string.Empty +  enemyStamina;		
		// Shows the record's raw attackValue, without the config offset that enemySkill includes.
		enemySkillLabel.text = enemyRecord["attackValue"] as string;


		// Name of next opponent
		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);

		// The same "more enemies left" test that checkWin uses to move on to the next enemy.
		if (enemyIndex < storyLink.enemies.Count - 1) 
		{
			nextEnemyTitle.gameObject.SetActive(true);
			nextEnemyName.gameObject.SetActive(true);

			string nextEnemyID = (storyLink.enemies[enemyIndex + 1] as string);
			Hashtable nextOpponentRecord = BBGameController.instance.book.gameObjectWithID(nextEnemyID);

			nextEnemyName.gameObject.SendMessage("setLabelContent", nextOpponentRecord["name"] as string, SendMessageOptions.DontRequireReceiver);
		}
	}


	/// <summary>
	/// Clears every roll and result indicator. The die colors are also restored here, because
	/// combatLuck recolors the player dice.
	/// </summary>
	public void resetDice()
	{
		enemySlash.SetActive(false);
		playerSlash.SetActive(false);

		nextEnemyTitle.gameObject.SetActive(false);
		nextEnemyName.gameObject.SetActive(false);

		// The slash sprites go back to grey before they can be shown again by showSlash.
		UISprite slashSprite = playerSlash.GetComponent<UISprite>();
		slashSprite.color = Color.grey;
		slashSprite = enemySlash.GetComponent<UISprite>();
		slashSprite.color = Color.grey;

		playerDice1.setDieColor(playerDieColor);
		playerDice2.setDieColor(playerDieColor);
		enemyDice1.setDieColor(enemyDieColor);
		enemyDice2.setDieColor(enemyDieColor);
		
		playerDice1.gameObject.SetActive(false);
		playerDice2.gameObject.SetActive(false);
		enemyDice1.gameObject.SetActive(false);
		enemyDice2.gameObject.SetActive(false);
		
		enemyAttackPowerLabel.gameObject.SetActive(false);
		playerAttackPowerLabel.gameObject.SetActive(false);
		
		luckyTitle.gameObject.SetActive(false);
		luckyOrUnlucky.gameObject.SetActive(false);
		luckyNote.gameObject.SetActive(false);

		enemyAttackPower.text = string.Empty;
		playerAttackPower.text = string.Empty;

		playerSkillRollText.text = string.Empty;
		playerSkillRollNumbers.text = string.Empty;
		enemySkillRollText.text = string.Empty;
		enemySkillRollNumbers.text = string.Empty;
	}


	/// <summary>
	/// The order matters here: character must be set before setEnemy, which may read a saved enemy
	/// stamina from it. The intro popup is delayed 0.45 seconds through Invoke.
	/// </summary>
	public void startCombat(BBCombatLink theLink)
	{
		storyLink = theLink;

		character = BBGameController.instance.character;

		// Stamina, luck and skill are inventory quantities of items whose IDs come from config.
		playerStamina = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "stamina gameID") );
		playerLuck = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "luck gameID") );
		playerSkill = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "skill gameID") );
		// For example, a skill quantity of 9, an offset of 2 and a best item baseValue of 1 give a
		// playerSkill of 12.
		playerSkill += BBConfigManager.instance.intForKey( "ffplayer skill offset");


		// Add weapon bonus from the character
		BBInventoryItem bestItem = character.bestDamage();
		if (bestItem != null)
		{
			playerSkill += bestItem.baseValue;
		}


		enemyIndex = 0;
		setEnemy(enemyIndex);

		// The counters are cleared for a new fight. showNextEnemy does not touch them, so they
		// carry over between enemies.
		roundCount = 0;
		enemyHit = 0;
		playerHit = 0;

		resetDice();
		updateLabels();

		// Sent to this GameObject's components; nothing fails if none of them handles it.
		SendMessage("showCombatSheet", SendMessageOptions.DontRequireReceiver);


		// Show starting dialog
		Invoke("showStartingPopup", 0.45f);
	}


	/// <summary>
	/// The parameter shadows the enemyIndex field. If the record is missing, it logs and returns,
	/// leaving enemyStamina and enemySkill from the previous enemy in place.
	/// </summary>
	public void setEnemy(int enemyIndex)
	{
		enemyID = storyLink.enemies[enemyIndex] as string;

		enemyRecord = BBGameController.instance.book.gameObjectWithID(enemyID);

		if (enemyRecord == null) 
		{
			Debug.Log("CANNOT FIND ENEMY! " + enemyID);
			return;
		}

		// The enemy's stamina starts from the record's lifeValue, converted to an int.
		enemyStamina = BBSystemHelper.intFromHashObject( enemyRecord["lifeValue"] );

		// With this option set, the enemy resumes from the stamina saved by
		// applyResultsToCharacter, overriding lifeValue. If no such item exists, lifeValue stays.
		if (BBConfigManager.instance.boolForKey("combat continues from previous"))
		{
			string itemID = "BBPreviousCombatStamina_" + enemyID;
			if (character.inventoryItem(itemID) != null)
				enemyStamina = character.inventoryItemQuantity(itemID);
		}

		
		enemySkill = BBSystemHelper.intFromHashObject( enemyRecord["attackValue"] );
		// The same formula is rebuilt in checkForRoundBasedConfigUpdate, so the two places must
		// stay in step.
		enemySkill += BBConfigManager.instance.intForKey( "ffenemy skill offset" );
	}


	public void playSlash()
	{
		// The hit sound is requested through a notification rather than played here.
		BBNotificationServer.instance.postNotification("BBPlayCombatHit");
	}


	/// <summary>
	/// Invoked by startCombat. The opening popup offers attack and, if allowed, escape, but no luck
	/// test, since no roll exists yet.
	/// </summary>
	public void showStartingPopup()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey( "ff combat intro" ));
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}


	/// <summary>
	/// Called by checkWin when the current enemy is beaten and another remains. The defeated
	/// enemy's name is read before setEnemy replaces enemyRecord, so the message can name both
	/// enemies.
	/// </summary>
	public void showNextEnemy()
	{
		// For display
		string thisEnemyName = enemyRecord["name"] as string;

		enemyIndex ++;
		setEnemy(enemyIndex);
		updateLabels();

		string nextEnemyName = enemyRecord["name"] as string;

		// Fills the two name placeholders in the config template.
		string popupMessage = BBConfigManager.instance.stringForKey("ff combat next enemy").Replace("<name1>", thisEnemyName).Replace("<name2>", nextEnemyName);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage  );
		addAttackButton();
		addEscapeButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}


	/// <summary>
	/// Steps run in a fixed order: count the round, then test win before lose before draw (the
	/// config for that round applies as the next round's dice come in). A round where both
	/// conditions hold therefore resolves as a win.
	/// </summary>
	public void showContinuePopup()
	{
		Debug.Log("show continue");
		// Clears the thrown dice before the popup appears.
		diceThrower.reset();

		// Counts completed rounds. The next roll's config update reads this number.
		roundCount ++;

		if (checkWin()) return;
		if (checkLose()) return;
		if (checkDraw()) return;
		
		// Stamina was already changed in rollDidFinishWithValues. These totals only choose which
		// message to show.
		int playerAttack = playerSkill + playerRollTotal;
		int enemyAttack = enemySkill + enemyRollTotal;

		// When the totals are equal, the miss branch runs, which offers no luck button.
		if (playerAttack > enemyAttack)
		{
			showPlayerHitContinue();
		}
		
		else if (enemyAttack > playerAttack)
		{
			showEnemyHitContinue();
		}

		else 
		{
			string popupMessage = BBConfigManager.instance.stringForKey( "ff combat miss" );
			BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupMessage);
			addAttackButton();
			addEscapeButton();
			BBUIPopupPanel.sharedPopupPanel.showPopup();
		}
	}


	/// <summary>
	/// Looks for a JSON config keyed by the current round number, for example "ffcombat config
	/// update round 3". When found, it merges the entries as temporary config and rebuilds both
	/// skills, because the skill offsets may have changed.
	/// </summary>
	public void checkForRoundBasedConfigUpdate()
	{
		// roundCount equals the number of completed rounds, so the roll that starts round 4 reads
		// the key for round 3.
		string configID = "ffcombat config update round " + roundCount;
		string theConfig = BBConfigManager.instance.stringForKey(configID);

		// A null string means the key is absent, and nothing changes for this round.
		if (theConfig == null) return;

		// The JSON must decode to an object at the top level for this cast to succeed.
		Hashtable tempConfigRecords = (Hashtable) BBJSONParser.JsonDecode(theConfig);

		BBConfigManager.instance.addTempConfigEntries(tempConfigRecords);

		// Update player and enemy skill values
		playerSkill = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "skill gameID") );
		// Applies the same skill formula as startCombat, so any new skill offset takes effect for
		// this roll.
		playerSkill += BBConfigManager.instance.intForKey( "ffplayer skill offset");
		BBInventoryItem bestItem = character.bestDamage();
		if (bestItem != null) playerSkill += bestItem.baseValue;

		enemySkill = BBSystemHelper.intFromHashObject( enemyRecord["attackValue"] );
		enemySkill += BBConfigManager.instance.intForKey( "ffenemy skill offset" );
	}


	/// <summary>
	/// Escaping costs the enemy's damage at once. showSlash(true) shows the player slash whatever
	/// the last roll was. The popup follows at 0.45 seconds and the slash fades at 0.5 seconds.
	/// </summary>
	public void combatEscape()
	{
		// A hard rolling escape, place the damage right away
		diceThrower.reset();

		int gameDamage =  BBConfigManager.instance.intForKey( "ffenemy damage" );
		// Stamina can drop below zero here; applyResultsToCharacter clamps it to zero later.
		playerStamina -= gameDamage;
		updateLabels();

		showSlash(true);
		Invoke("combatEscapeStep0", 0.45f);
		Invoke("fadeSlash", 0.5f);
	}

	public void combatEscapeStep0()
	{
		// Damage is read from config again, so the message matches what was subtracted only if the
		// key has not changed in between.
		int gameDamage =  BBConfigManager.instance.intForKey( "ffenemy damage" );
		string damageText = string.Empty + gameDamage;

		string message = BBConfigManager.instance.stringForKey("ff combat run").Replace("<insert>", damageText).Replace("<name>", enemyRecord["name"] as string);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(message);

		// Set before checkLose, so an escape that brings stamina to zero or below is recorded as
		// "LOSE" instead.
		linkItemSuffix = "ESCAPE";

		if (checkLose()) return;
		
		// When the player survives, the single OK button is added half a second later.
		Invoke("combatEscapeStep1", 0.5f);
	}

	/// <summary>
	/// Shows the escape message set in combatEscapeStep0 with one button that ends the combat.
	/// </summary>
	public void combatEscapeStep1()
	{
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "ff combat run ok" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// A loss occurs at stamina zero or below. It replaces any buttons already added with a single
	/// button to finalTap.
	/// </summary>
	public bool checkLose()
	{
		if (playerStamina > 0) return false;
		
		linkItemSuffix = "LOSE";

		string popupMessage = BBConfigManager.instance.stringForKey( "ff combat lose" );
		BBUIPopupPanel.sharedPopupPanel.setPopupContents(popupMessage);
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "ff combat lose ok" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		return true;
	}


	/// <summary>
	/// Returns true both when the whole fight is won and when it moves on to the next enemy, so
	/// callers stop in either case.
	/// </summary>
	public bool checkWin()
	{
		if (enemyStamina > 0) return false;

		linkItemSuffix = "WIN";

		if (enemyIndex < storyLink.enemies.Count - 1) 
		{
			showNextEnemy();
			return true;
		}

		// Only the last enemy's defeat reaches the final win popup.
		string popupMessage = BBConfigManager.instance.stringForKey("ff combat win");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage );
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "ff combat win ok" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		return true;
	}


	/// <summary>
	/// Draw rules are checked in this order, and the first one that matches ends the fight. For the
	/// first three, a config value of zero or less turns the rule off. For example, with a max
	/// round count of 10, the tenth showContinuePopup call gives roundCount 10 and a draw.
	/// </summary>
	public bool checkDraw()
	{
		int roundMax = BBConfigManager.instance.intForKey("ffcombat max round count");

		if (roundMax > 0 && roundCount >= roundMax)
		{
			showDraw();
			return true;
		}

		int minEnemyLife = BBConfigManager.instance.intForKey("ffcombat min enemy life");

		// For example, with a minimum enemy life of 3 and enemyStamina at 2, the fight is drawn.
		if (minEnemyLife > 0  && enemyStamina <= minEnemyLife )
		{
			showDraw();
			return true;
		}

		int minPlayerLife = BBConfigManager.instance.intForKey("ffcombat min player life");

		if (minPlayerLife > 0  && playerStamina <= minPlayerLife)
		{
			showDraw();
			return true;
		}

		if (BBConfigManager.instance.boolForKey( "ffcombat draw when player is damaged") == true)
		{
			// Unlike the rules above, a max of 0 does not turn this rule off: playerHit >= 0
			// always holds, so the fight is drawn at the first check.
			int maxPlayerHits = BBConfigManager.instance.intForKey("ffcombat player hit count max");

			if (playerHit >= maxPlayerHits)
			{
				showDraw();
				return true;
			} 
		}

		if (BBConfigManager.instance.boolForKey( "ffcombat draw when enemy is damaged") == true)
		{
			int maxEnemyHits = BBConfigManager.instance.intForKey("ffcombat enemy hit count max");
			
			if (enemyHit >= maxEnemyHits)
			{
				showDraw();
				return true;
			} 
		}


		return false;
	}


	/// <summary>
	/// Marks the outcome as a draw and offers a single button that ends the combat.
	/// </summary>
	public void showDraw()
	{
		linkItemSuffix = "DRAW";
		string popupMessage = BBConfigManager.instance.stringForKey("ff combat draw");
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage );
		
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "ff combat draw ok" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "finalTap", gameObject );
		
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}


	/// <summary>
	/// After a hit, the buttons are attack, escape if allowed, then luck if available, in that
	/// order.
	/// </summary>
	public void showPlayerHitContinue()
	{
		string popupMessage = BBConfigManager.instance.stringForKey( "ff combat do damage" ).Replace("<insert>", enemyRecord["name"] as string);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage );
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	public void showEnemyHitContinue()
	{
		string popupMessage = BBConfigManager.instance.stringForKey( "ff combat take damage" ).Replace("<insert>", enemyRecord["name"] as string);
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage );
		addAttackButton();
		addEscapeButton();
		addLuckButton();
		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}
	
	/// <summary>
	/// Sets the button count to 1, which drops any earlier buttons, so this must be called before
	/// the escape and luck adders append theirs.
	/// </summary>
	public void addAttackButton()
	{
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0, BBConfigManager.instance.stringForKey( "ff combat attack" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0, "playerAttack", gameObject );
	}


	public void addLuckButton()
	{
		// Luck must be above 1: with a luck of 1 the button stays hidden even though a test could
		// still be rolled.
		if (playerLuck > 1)
		{
			// The new button takes the next free index, after those already added.
			int buttonIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
			BBUIPopupPanel.sharedPopupPanel.buttonCount = buttonIndex + 1;

			BBUIPopupPanel.sharedPopupPanel.setButtonLabel( buttonIndex, BBConfigManager.instance.stringForKey( "ff combat luck" ) );
			BBUIPopupPanel.sharedPopupPanel.setButtonAction( buttonIndex, "combatLuck", gameObject );
		}
	}


	public void addEscapeButton()
	{
		// Escape needs the config flag and, if set, a minimum round. With an escape round of 3 and
		// roundCount 2, no button appears.
		if (!BBConfigManager.instance.boolForKey( "allowCombatEscape" ) ) return;

		int minimumEscapeRound = BBConfigManager.instance.intForKey("ffcombat escape round");
		if (minimumEscapeRound > 0 && roundCount < minimumEscapeRound ) return;
		
		int buttonIndex = BBUIPopupPanel.sharedPopupPanel.buttonCount;
		BBUIPopupPanel.sharedPopupPanel.buttonCount = buttonIndex + 1;
		
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( buttonIndex, BBConfigManager.instance.stringForKey( "ff combat escape" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( buttonIndex, "combatEscape", gameObject );
	}


	/// <summary>
	/// Rolls two dice against luck. The attack dice and labels are hidden, but the last roll totals
	/// stay in the fields for showLuckStep2.
	/// </summary>
	public void combatLuck()
	{
		resetDice();

		playerDice1.setDieColor(luckDieColor);
		playerDice2.setDieColor(luckDieColor);

		// With quick dice switched on in PlayerPrefs, random values go straight to the handler
		// with no animation.
		if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1)
		{
			// Quickroll enabled
			luckDidFinishWithValues(BBRollLink.randomDiceValues(2));
			return;
		}
		
		// The thrower is told which object and method name to report the result to.
		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "luckDidFinishWithValues";

		diceThrower.setDiceColor(luckDieColor, 0);
		diceThrower.setDiceColor(luckDieColor, 1);

		diceThrower.throwDice(2);
	}


	/// <summary>
	/// Throws four dice: indices 0 and 1 are the player's and 2 and 3 the enemy's, matching how
	/// rollDidFinishWithValues reads the results.
	/// </summary>
	public void playerAttack()
	{
		resetDice();
		updateLabels();

		if (PlayerPrefs.GetInt("BBQuickdiceOn", 0) == 1)
		{
			// Quickroll enabled
			rollDidFinishWithValues(BBRollLink.randomDiceValues(4));
			return;
		}

		diceThrower.rollDelegate = gameObject;
		diceThrower.delegateMessage = "rollDidFinishWithValues";

		diceThrower.setDiceColor(playerDieColor, 0);
		diceThrower.setDiceColor(playerDieColor, 1);
		diceThrower.setDiceColor(enemyDieColor, 2);
		diceThrower.setDiceColor(enemyDieColor, 3);

		diceThrower.throwDice(4);
	}


	/// <summary>
	/// The test is lucky when the two dice sum to no more than the current luck, checked before
	/// luck drops. For example, a luck of 8 and a roll of 3 + 4 = 7 is lucky, and luck becomes 7.
	/// Luck drops by one on every test.
	/// </summary>
	public void luckDidFinishWithValues(ArrayList rolledResults)
	{
		int luckTotal = (int)rolledResults[0] + (int)rolledResults[1];

		setDieToValue( playerDice1, (int)rolledResults[0] );
		setDieToValue( playerDice2, (int)rolledResults[1] );

		playerLucky = false;

		if (luckTotal <= playerLuck)
		{
			playerLucky = true;
		}

		playerLuck --;
		luckyTitle.gameObject.SetActive(true);

		// The lucky word, the effect and the buttons are revealed at 0.25, 0.45 and 0.85 seconds.
		Invoke("showLuckStep1", 0.25f);
		Invoke("showLuckStep2", 0.45f);
		Invoke("showLuckStep3", 0.85f);
		
	}


	public void showLuckStep1()
	{
		luckyOrUnlucky.gameObject.SetActive(true);
		
		if (playerLucky)
		{
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey( "luck lucky" );
		}
		else
		{
			luckyOrUnlucky.text = BBConfigManager.instance.stringForKey( "luck unlucky" );
		}
	}

	/// <summary>
	/// Adjusts the outcome of the last attack on top of the damage already applied. A lucky hit
	/// takes the lucky attack offset from the enemy, and an unlucky hit gives the unlucky offset
	/// back to it. A lucky defence returns stamina to the player, and an unlucky one takes more.
	/// When the two totals tied, no case applies and the popup text stays empty.
	/// </summary>
	public void showLuckStep2()
	{
		int playerAttack = playerSkill + playerRollTotal;
		int enemyAttack = enemySkill + enemyRollTotal;

		luckyNote.gameObject.SetActive(true);

		string popupMessage = string.Empty;
		int attackDifference = 0;
		string attackDifferenceString = string.Empty;
		
		if (playerAttack > enemyAttack && playerLucky)
		{
			Invoke("showSlash", 0.1f);
			Invoke("fadeSlash", 0.25f);
			// Player hits better
			attackDifference = BBConfigManager.instance.intForKey( "fflucky attack offset" );
			attackDifferenceString = string.Empty + attackDifference;
			// For example, with a lucky attack offset of 2, an enemy at 5 stamina drops to 3.
			enemyStamina -= attackDifference;
			
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note enemy hit");
			popupMessage = BBConfigManager.instance.stringForKey("lucky combat popup enemy hit").Replace("<insert>", attackDifferenceString);
		}

		if (playerAttack > enemyAttack && !playerLucky)
		{
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note enemy hit");
			attackDifference = BBConfigManager.instance.intForKey( "ffunlucky attack offset" );
			attackDifferenceString = string.Empty + attackDifference;
			// Adding the offset back to the enemy undoes part of the hit just scored.
			enemyStamina += attackDifference;
			popupMessage = BBConfigManager.instance.stringForKey("unlucky combat popup enemy hit").Replace("<insert>", attackDifferenceString);
		}

		if (enemyAttack > playerAttack && playerLucky)
		{
			luckyNote.text = BBConfigManager.instance.stringForKey("lucky combat note player hit");
			attackDifference = BBConfigManager.instance.intForKey( "fflucky defend offset" );
			attackDifferenceString = string.Empty + attackDifference;
			// Stamina restored here is not capped at its starting value.
			playerStamina += attackDifference;			
			popupMessage = BBConfigManager.instance.stringForKey("lucky combat popup player hit").Replace("<insert>", attackDifferenceString);
		}

		if (enemyAttack > playerAttack && !playerLucky)
		{
			Invoke("showSlash", 0.1f);
			Invoke("fadeSlash", 0.25f);
			// Player hits worse
			luckyNote.text = BBConfigManager.instance.stringForKey("unlucky combat note player hit");
			attackDifference = BBConfigManager.instance.intForKey( "ffunlucky defend offset" );
			attackDifferenceString = string.Empty + attackDifference;
			playerStamina -= attackDifference;
			popupMessage = BBConfigManager.instance.stringForKey("unlucky combat popup player hit").Replace("<insert>", attackDifferenceString);
		}

		// Refreshes the labels so the changed stamina is visible before the popup opens.
		updateLabels();
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( popupMessage );
	}


	/// <summary>
	/// No draw check runs here and roundCount is not increased, so a luck test does not use up a
	/// round. The buttons are added first; if checkWin or checkLose ends the fight, their own
	/// single button replaces them.
	/// </summary>
	public void showLuckStep3()
	{
		diceThrower.reset();
		addAttackButton();
		addEscapeButton();

		if (checkWin()) return;
		if (checkLose()) return;

		BBUIPopupPanel.sharedPopupPanel.showPopup();
	}

	/// <summary>
	/// Applies the round's damage, then schedules the staged display that ends in showContinuePopup
	/// at 1.2 seconds. For example, a playerSkill of 12 with 3 + 5 gives 20, and an enemySkill of
	/// 10 with 6 + 6 gives 22, so the enemy hits. Equal totals change nothing.
	/// </summary>
	public virtual void rollDidFinishWithValues(ArrayList rolledResults)
	{
		// The last round's config update applies from this round on, so that round's popup and
		// luck test are judged with the skills it was fought with.
		checkForRoundBasedConfigUpdate();

		playerRollTotal = (int)rolledResults[0] + (int)rolledResults[1];

		setDieToValue( playerDice1, (int)rolledResults[0] );
		setDieToValue( playerDice2, (int)rolledResults[1] );

		enemyRollTotal = (int)rolledResults[2] + (int)rolledResults[3];

		setDieToValue( enemyDice1, (int)rolledResults[2] );
		setDieToValue( enemyDice2, (int)rolledResults[3] );

		enemyAttackPowerLabel.gameObject.SetActive(true);
		playerAttackPowerLabel.gameObject.SetActive(true);


		int playerAttack = playerSkill + playerRollTotal;
		int enemyAttack = enemySkill + enemyRollTotal;

		if (playerAttack > enemyAttack)
		{
			// Player hits
			int attackPoints =  BBConfigManager.instance.intForKey( "ffplayer damage" );
			enemyStamina -= attackPoints;

			// Counts toward the draw rule for hits on the enemy.
			enemyHit ++;
		}

		if (enemyAttack > playerAttack)
		{
			// Enemy hits

			int attackPoints =  BBConfigManager.instance.intForKey( "ffenemy damage" );

			// While the player holds a damage nullifier item, one is dropped in place of the
			// stamina loss.
			int quantity = character.inventoryItemQuantity( BBConfigManager.instance.stringForKey( "combat damage nullifier gameID") );
			if (quantity > 0)
			{
				// Drop the nullifier instead of taking damage!!
				character.dropItemWithID( BBConfigManager.instance.stringForKey( "combat damage nullifier gameID" ), 1);
			}
			else
			{
				playerStamina -= attackPoints;
			}

		
			// The hit is counted even when a nullifier absorbed it.
			playerHit ++;


			// Only player stamina is clamped here; enemy stamina may go below zero, and checkWin
			// treats that as a defeat.
			if (playerStamina < 0) playerStamina = 0;

		}

		Invoke("showAttackPowerStep1", 0.25f);
		Invoke("showAttackPowerStep2", 0.45f);
		Invoke("showAttackPowerStep3", 0.65f);
		Invoke("showSlash", 0.85f);
		Invoke("fadeSlash", 1.15f);

		Invoke("showContinuePopup", 1.2f);

	}
	

	/// <summary>
	/// The three steps build up the "skill + roll =" display in stages; the third also shows both
	/// totals.
	/// </summary>
	public void showAttackPowerStep1()
	{
		playerSkillRollText.text = "skill";
		playerSkillRollNumbers.text = string.Empty + playerSkill;
		
		enemySkillRollText.text = "skill";
		enemySkillRollNumbers.text = string.Empty + enemySkill;
	}

	public void showAttackPowerStep2()
	{
		playerSkillRollText.text = "skill + roll";
		playerSkillRollNumbers.text = string.Empty + playerSkill + " + " + playerRollTotal;
		
		enemySkillRollText.text = "skill + roll";
		enemySkillRollNumbers.text = string.Empty + enemySkill + " + " + enemyRollTotal;
	}

	public void showAttackPowerStep3()
	{
		playerSkillRollText.text = "skill + roll =";
		playerSkillRollNumbers.text = string.Empty + playerSkill + " + " + playerRollTotal + " =";
		
		enemySkillRollText.text = "skill + roll = ";
		enemySkillRollNumbers.text = string.Empty + enemySkill + " + " + enemyRollTotal + " =";

		int playerAttack = playerSkill + playerRollTotal;
		int enemyAttack = enemySkill + enemyRollTotal;

		playerAttackPower.text = string.Empty + playerAttack;
		enemyAttackPower.text = string.Empty + enemyAttack;
	}


	/// <summary>
	/// A no-argument overload, because Invoke cannot pass a parameter.
	/// </summary>
	public void showSlash()
	{
		showSlash(false);
	}


	/// <summary>
	/// Shows the slash on the side that was hit, judged from the stored totals. Equal totals show
	/// none unless forcePlayerSlash is true, which escape uses.
	/// </summary>
	public void showSlash(bool forcePlayerSlash)
	{
		int playerAttack = playerSkill + playerRollTotal;
		int enemyAttack = enemySkill + enemyRollTotal;
		
		updateLabels();
		
		if (!forcePlayerSlash && playerAttack > enemyAttack)
		{
			// Player hit, show enemy slash animation
			enemySlash.SetActive(true);
			playSlash();
		}
		
		else if (forcePlayerSlash || enemyAttack > playerAttack)
		{
			// Enemy hit, show player slash animation
			playerSlash.SetActive(true);
			playSlash();
		}
		
	}

	public void fadeSlash()
	{
		// Both slashes receive fadeOut with a value of 1; a slash without that receiver is left
		// unchanged.
		enemySlash.SendMessage("fadeOut", 1f, SendMessageOptions.DontRequireReceiver);
		playerSlash.SendMessage("fadeOut", 1f, SendMessageOptions.DontRequireReceiver);
	}


	/// <summary>
	/// The die is made active first, because resetDice deactivates all four dice.
	/// </summary>
	public void setDieToValue(BBDieViewer dieViewer, int rollValue)
	{
		dieViewer.gameObject.SetActive(true);
		dieViewer.setDieValue(rollValue);
	}

	/// <summary>
	/// Results are written to the character before the master layout is told the roll is complete,
	/// so the layout sees the updated inventory.
	/// </summary>
	public void finalTap()
	{
		diceThrower.reset();
		SendMessage("hideCombatSheet", SendMessageOptions.DontRequireReceiver);

		BBMasterLayout ml = GameObject.FindGameObjectWithTag("masterLayout").GetComponent<BBMasterLayout>();

		applyResultsToCharacter();
		ml.rollDidComplete();
		BBNotificationServer.instance.postNotification("BBCrossfadeToBackground");
	}


	public void applyResultsToCharacter()
	{
		// Picks up the story link item for the outcome suffix: WIN, LOSE, DRAW or ESCAPE.
		storyLink.pickupLinkItem(linkItemSuffix);

		BBInventoryItem itemStamina = character.inventoryItem( BBConfigManager.instance.stringForKey( "stamina gameID") );
		BBInventoryItem itemLuck = character.inventoryItem( BBConfigManager.instance.stringForKey( "luck gameID") );
		
		// Clamping keeps negative stamina or luck out of the inventory.
		if (playerStamina < 0) playerStamina = 0;
		if (playerLuck < 0) playerLuck = 0;

		// Write the combat results back to the character
		itemStamina.resetQuantity(playerStamina);
		// Moves preBonusQuantity by the same amount luck changed. For example, a quantity of 9, a
		// preBonus of 7 and a playerLuck of 6 give a preBonus of 4 and a quantity of 6.
		itemLuck.preBonusQuantity += playerLuck - itemLuck.quantity;
		itemLuck.quantity = playerLuck;

		// This will persist through all pages, so that if the player:
		// A) return to this page
		// B) Die and start again
		// That they will have to start at the same amount of stamina
		if (enemyStamina > 0)
		{
			// Only an enemy left alive gets its stamina saved, keyed by enemy ID, for setEnemy to
			// read when the option is on.
			string itemID = "BBPreviousCombatStamina_" + enemyID;
			// Replaces a stamina saved by an earlier fight, which pickupItem would add to.
			character.dropItemWithID(itemID, character.inventoryItemQuantity(itemID));
			// The saved item's quantity is the enemy's remaining stamina.
			BBInventoryItem itemEnemyStamina = new BBInventoryItem(itemID, "hidden", itemID, enemyStamina, 0);
			BBGameController.instance.character.pickupItem(itemEnemyStamina);
		}
	}
	
}
