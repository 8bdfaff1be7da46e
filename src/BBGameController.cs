using UnityEngine;
using System.Collections;

/// <summary>
/// The game state kept across scenes: the book, the character and the section being read.
/// </summary>
public class BBGameController : MonoBehaviour {

	private static BBGameController sharedInstance = null;
	public static BBGameController instance {
		get {
			if (sharedInstance == null) {
				sharedInstance = FindObjectOfType(typeof(BBGameController)) as BBGameController;
				if (sharedInstance == null) {
					sharedInstance = new GameObject("BBGameController").AddComponent<BBGameController>();
				}
				DontDestroyOnLoad(sharedInstance.gameObject);
				sharedInstance.setup();
			}
			return sharedInstance;
		}
	}

	public BBBook book;
	public BBCharacter character;
	public BBSection section;
	public BBSaveGameController saveGameController;

	public bool nonGameBook {
		get { return BBConfigManager.instance.boolForKey("nonGameBook"); }
	}

	/// <summary>
	/// The character starts as the newest save, else as a new one.
	/// </summary>
	void setup() {
		if (saveGameController != null) {
			return;
		}
		saveGameController = new BBSaveGameController();
		character = saveGameController.newestSave();
		if (character == null) {
			character = new BBCharacter();
		}
	}

	/// <summary>
	/// Loads the book named by the config's gamebookPrefix, once.
	/// </summary>
	public static void loadMainBook() {
		if (instance.book == null) {
			reloadMainBook();
		}
	}

	/// <summary>
	/// Loads the main book again (e.g. after a download); the current section is read anew from it.
	/// </summary>
	public static void reloadMainBook() {
		instance.book = bookWithName(BBConfigManager.instance.stringForKey("gamebookPrefix"));
		if (instance.section != null) {
			instance.section = instance.book.sectionWithID(instance.section.sectionID);
		}
	}

	public static BBBook bookWithName(string bookName) {
		return new BBBook(bookName);
	}

	/// <summary>
	/// A new, empty character; it holds the difficulty item chosen before (PlayerPrefs
	/// BBCharacterCreateDifficulty), if any.
	/// </summary>
	public void resetCharacter() {
		character = new BBCharacter();
		string difficulty = PlayerPrefs.GetString("BBCharacterCreateDifficulty");
		if (!string.IsNullOrEmpty(difficulty)) {
			character.pickupItemWithID(difficulty, 1);
		}
	}

	/// <summary>
	/// A negative id (-1 ends the book) leaves the section and the character as they are. The
	/// cached section is parsed again, so its back links follow BBShowBackButtons as it is now.
	/// </summary>
	public void changeSection(int sectionID) {
		if (sectionID < 0) {
			return;
		}
		loadMainBook();
		section = book.sectionWithID(sectionID);
		section.reparseContent(null);
		character.currentSectionID = sectionID;
	}

	/// <summary>
	/// The character's section, or section 1 when it has none.
	/// </summary>
	public void loadCurrentCharacterSection() {
		int sectionID = character.currentSectionID;
		if (sectionID < 1) {
			sectionID = 1;
		}
		changeSection(sectionID);
	}

	public void autoSave() {
		saveGameController.save(character);
		if (BBNotificationServer.instance != null) {
			BBNotificationServer.instance.postNotification("BBGameSaveNotification");
		}
	}

	public void loadSavedGame(string saveName) {
		BBCharacter savedCharacter = saveGameController.load(saveName);
		if (savedCharacter == null) {
			return;
		}
		character = savedCharacter;
		loadCurrentCharacterSection();
		// The inventory displays read the restored items anew.
		if (BBNotificationServer.instance != null) {
			BBNotificationServer.instance.postNotification("BBItemWasUsedNotification");
		}
	}
}
