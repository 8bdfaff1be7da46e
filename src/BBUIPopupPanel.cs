using UnityEngine;

/// <summary>
/// The scene's modal popup: a content label and buttons shown in popupView, a child, so this
/// object stays active and can always be found. Each button carries two BBDelegateActions: the
/// first is locked (disallowDelegateChange) with this panel's object as delegateObject and "unpop"
/// as delegateAction, so a tap closes the panel before the second, set by setButtonAction, runs
/// the button's action.
/// </summary>
public class BBUIPopupPanel : MonoBehaviour
{
	private static BBUIPopupPanel sharedInstance = null;
	public static BBUIPopupPanel sharedPopupPanel
	{
		get
		{
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBUIPopupPanel)) as BBUIPopupPanel;
			}
			return sharedInstance;
		}
	}

	public GameObject popupView;
	public UILabel contentLabel;
	public GameObject[] buttons;
	public UILabel[] buttonLabels;
	/// <summary>
	/// How many buttons, from the first, showPopup shows.
	/// </summary>
	public int buttonCount = 1;

	private BBPopupLink[] buttonLinks = new BBPopupLink[3];

	public void setPopupContents(string contents)
	{
		contentLabel.text = contents;
	}

	public void setButtonLabel(int index, string label)
	{
		buttonLabels[index].text = label;
	}

	/// <summary>
	/// Sets the button's unlocked BBDelegateActions directly: a message would not reach a button
	/// inside the hidden view.
	/// </summary>
	public void setButtonAction(int index, string action, GameObject target)
	{
		foreach(BBDelegateAction delegateAction in buttons[index].GetComponents<BBDelegateAction>())
		{
			if(!delegateAction.disallowDelegateChange)
			{
				delegateAction.delegateObject = target;
				delegateAction.delegateAction = action;
			}
		}
	}

	/// <summary>
	/// The link's own action methods are private, so the button calls
	/// link.performPopupButtonAction(index) through linkButton0..2 here instead.
	/// </summary>
	public void setButtonAction(int index, string action, BBPopupLink link)
	{
		buttonLinks[index] = link;
		setButtonAction(index, "linkButton" + index, gameObject);
	}

	void linkButton0()
	{
		buttonLinks[0].performPopupButtonAction(0);
	}

	void linkButton1()
	{
		buttonLinks[1].performPopupButtonAction(1);
	}

	void linkButton2()
	{
		buttonLinks[2].performPopupButtonAction(2);
	}

	public void showPopup()
	{
		popupView.SetActive(true);
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetActive(i < buttonCount);
		}
		BBTouchController.instance.hasPopup = true;
		BBPopupper.lerpPop(popupView.transform);
	}

	public void unpop()
	{
		popupView.SetActive(false);
		BBTouchController.instance.hasPopup = false;
		BBNotificationServer.instance.postNotification("BBPopupDidClose");
	}
}
