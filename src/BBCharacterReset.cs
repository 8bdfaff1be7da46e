/*
 * On start, loads the main book, resets the character, gives it one CharacterFullyCreated item and
 * moves to section 1.
 */
using UnityEngine;

public class BBCharacterReset : MonoBehaviour
{	
	// Use this for initialization
	void Start()
	{
		BBGameController.loadMainBook();
		BBGameController.instance.resetCharacter();
		BBGameController.instance.character.pickupItemWithID( "CharacterFullyCreated", 1 );
		
		BBGameController.instance.changeSection( 1 );
	}
}
