using UnityEngine;

/// <summary>
/// One die: its value on a label tinted with the die's colour.
/// </summary>
public class BBDieViewer : MonoBehaviour
{
	public UILabel valueLabel;

	public void setDieValue(int value)
	{
		valueLabel.text = string.Empty + value;
	}

	public void setDieColor(Color color)
	{
		valueLabel.color = color;
	}
}
