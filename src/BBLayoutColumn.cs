/*
 * Holds only a link to the page that owns the column.
 */
using UnityEngine;

public class BBLayoutColumn : MonoBehaviour {
	public BBLayoutPage page;

}
