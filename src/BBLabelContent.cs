using UnityEngine;

/// <summary>
/// Receives setLabelContent and shows the text on this object's UILabel.
/// </summary>
public class BBLabelContent : MonoBehaviour
{
	public void setLabelContent(string content)
	{
		UILabel label = GetComponent<UILabel>();
		label.text = content;
		label.MarkAsChanged();
	}
}
