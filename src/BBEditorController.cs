using UnityEngine;

//This replaces the OnGUI - manager object....

public class BBEditorController : MonoBehaviour
{

	/// <summary>
	/// Draws nothing; the debug editor is drawn by BBEditorGUI.
	/// </summary>
	void OnGUI ()
	{
	
	}
}
