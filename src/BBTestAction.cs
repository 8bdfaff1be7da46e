/*
 * Prints a line to the log on touch-down and on touch-up.
 */
using UnityEngine;

public class BBTestAction : MonoBehaviour
{
	void doTouchUp()
	{
		print("touch UP!!");
	}
	
	void doTouchDown()
	{
		print("touch Down!!");
	}
}
