using UnityEngine;

/// <summary>
/// On the settings panel: slides it out (its slider's hideCombatSheet) on BBCloseSettingsNotification.
/// </summary>
public class BBSettingsPanelCloser : MonoBehaviour
{
	void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBCloseSettingsNotification");
	}

	void BBCloseSettingsNotification()
	{
		SendMessage("hideCombatSheet");
	}
}
