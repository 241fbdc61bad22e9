using UnityEngine;

/// <summary>
/// Dialog-choice window, registered as "DialogWindow". It offers the choices of a dialog-choice
/// node on m_choiceUI, one button per direction; during a backtalk the choices go on m_btChoiceUI
/// and m_btParent shows the backtalk bar (meter or choice timer, points, target).
/// </summary>
public class DialogWindow : T_D25B278
{
	public UIChoiceMenu m_choiceUI;
	public UIChoiceMenu m_btChoiceUI;
	public GameObject m_btParent;
	public UISlider m_btTimer;
	public UISprite m_btTimerSprite;
	public UISlider m_btTarget;
	public UILabel m_btPoints;
	public UILabel m_btPointsLost;
	public UIWidget m_fadingWidget;
	/// <summary>
	/// Which backtalk rules the bar is laid out for; BacktalkManager takes its Version from it.
	/// </summary>
	public int m_btVersion = 1;

	[System.NonSerialized]
	public _15C6DD6D9.T_5B75ACD9 m_lastChoice;

	private _15C6DD6D9._14FDF87F1.T_74A043F9 m_dialogNode;
	/// <summary>
	/// The choice shown on each button, indexed by eInteractMenu.
	/// </summary>
	private _15C6DD6D9.T_5B75ACD9[] m_shownChoices = new _15C6DD6D9.T_5B75ACD9[4];
	private _15C6DD6D9.T_5B75ACD9[] m_shownBTChoices = new _15C6DD6D9.T_5B75ACD9[4];

	public override void Awake()
	{
		base.Awake();
		// A dialog choice counts once its chosen tween has played; a backtalk choice at once,
		// since its timer is running.
		m_choiceUI.m_choiceDoneCallback = ChoiceDone;
		m_btChoiceUI.m_choiceMadeCallback = BTChoiceMade;
	}

	/// <summary>
	/// Offers the node's choices whose conditionals pass. With none to offer, the node leaves by
	/// its fallback.
	/// </summary>
	public void SetupChoices(_15C6DD6D9._14FDF87F1.T_74A043F9 dialogNode)
	{
		m_dialogNode = dialogNode;
		if (dialogNode == null || dialogNode.dialogChoice == null)
		{
			ClearChoices(m_choiceUI, m_shownChoices);
			return;
		}
		int shown;
		if (T_A6E913D1.Instance.m_backtalkManager.InBacktalk)
		{
			shown = ShowChoices(m_btChoiceUI, dialogNode.dialogChoice.m_choices, m_shownBTChoices);
		}
		else
		{
			shown = ShowChoices(m_choiceUI, dialogNode.dialogChoice.m_choices, m_shownChoices);
		}
		if (shown == 0)
		{
			dialogNode.m_useFallbackExit = true;
		}
	}

	/// <summary>
	/// Shows the choices of the next dialog-choice node on the backtalk buttons and starts the
	/// backtalk's choice timers.
	/// </summary>
	public void ShowNextChoices()
	{
		_15C6DD6D9._14FDF87F1.T_74A043F9 nextNode = T_A6E913D1.Instance.m_graphManager.GetNextOfType<_15C6DD6D9._14FDF87F1.T_74A043F9>();
		if (nextNode != null && nextNode.dialogChoice != null)
		{
			ShowChoices(m_btChoiceUI, nextNode.dialogChoice.m_choices, m_shownBTChoices);
		}
		BacktalkManager backtalkManager = T_A6E913D1.Instance.m_backtalkManager;
		backtalkManager.m_choicesVisible.Restart();
		backtalkManager.m_pointsTimer.Restart();
	}

	public void SetupBacktalk()
	{
		m_btParent.SetActive(true);
		ClearChoices(m_btChoiceUI, m_shownBTChoices);
		UpdatePoints(0);
		UpdatePointsLost(0);
		UpdateBacktalk();
	}

	/// <summary>
	/// Version 3 shows the time left to choose; the others show the meter.
	/// </summary>
	public void UpdateBacktalk()
	{
		BacktalkManager backtalkManager = T_A6E913D1.Instance.m_backtalkManager;
		if (backtalkManager.Version == 3)
		{
			m_btTimer.value = 1f - backtalkManager.m_pointsTimer.Percent;
		}
		else
		{
			m_btTimer.value = backtalkManager.CurrentPercent;
		}
	}

	public void BacktalkEnded(bool hideBar)
	{
		ClearChoices(m_btChoiceUI, m_shownBTChoices);
		if (hideBar)
		{
			m_btParent.SetActive(false);
		}
	}

	public void UpdatePoints(int points)
	{
		m_btPoints.text = points.ToString();
	}

	public void UpdatePointsLost(int pointsLost)
	{
		m_btPointsLost.text = pointsLost.ToString();
	}

	/// <summary>
	/// Marks where the meter is heading after a choice worth value; zero hides the mark.
	/// </summary>
	public void SetBTTarget(float value)
	{
		BacktalkManager backtalkManager = T_A6E913D1.Instance.m_backtalkManager;
		m_btTarget.gameObject.SetActive(value != 0f);
		if (backtalkManager.SucceedValue != 0f)
		{
			m_btTarget.value = Mathf.Clamp01((backtalkManager.CurrentValue + value) / backtalkManager.SucceedValue);
		}
	}

	public override void ResetWindow()
	{
		base.ResetWindow();
		m_dialogNode = null;
		ClearChoices(m_choiceUI, m_shownChoices);
		ClearChoices(m_btChoiceUI, m_shownBTChoices);
		m_btParent.SetActive(false);
	}

	private void ChoiceDone(eInteractMenu button)
	{
		_15C6DD6D9.T_5B75ACD9 choice = m_shownChoices[(int)button];
		if (choice == null)
		{
			return;
		}
		m_lastChoice = choice;
		if (m_dialogNode != null)
		{
			m_dialogNode.m_choiceMade = choice;
		}
	}

	private void BTChoiceMade(eInteractMenu button)
	{
		_15C6DD6D9.T_5B75ACD9 choice = m_shownBTChoices[(int)button];
		if (choice == null)
		{
			return;
		}
		m_lastChoice = choice;
		T_A6E913D1.Instance.m_backtalkManager.ChoiceMade(choice);
	}

	/// <summary>
	/// Puts each offered choice on the button of its preferred direction, or on the first free
	/// one; returns how many are shown.
	/// </summary>
	private int ShowChoices(UIChoiceMenu menu, System.Collections.Generic.List<_15C6DD6D9.T_5B75ACD9> choices, _15C6DD6D9.T_5B75ACD9[] shownChoices)
	{
		ClearChoices(menu, shownChoices);
		int shown = 0;
		for (int i = 0; i < choices.Count; i++)
		{
			_15C6DD6D9.T_5B75ACD9 choice = choices[i];
			if (choice.conditional != null && !T_A6E913D1.Instance.m_gameStateManager.EvaluateConditional(choice.conditional))
			{
				continue;
			}
			int button = GetButton(choice.preferredChoice, shownChoices, menu.m_choices.Length);
			if (button < 0)
			{
				continue;
			}
			shownChoices[button] = choice;
			menu.m_choices[button].Setup(choice.text, choice.localizationKey, choice.LocalizationSheet, menu.m_reqMouseClick, choice.underlineChoice);
			shown++;
		}
		return shown;
	}

	private static int GetButton(_15C6DD6D9.T_5B75ACD9.eChoicePositions position, _15C6DD6D9.T_5B75ACD9[] shownChoices, int buttonCount)
	{
		int button = -1;
		switch (position)
		{
			case _15C6DD6D9.T_5B75ACD9.eChoicePositions.kUp:
				button = (int)eInteractMenu.kUp;
				break;
			case _15C6DD6D9.T_5B75ACD9.eChoicePositions.kRight:
				button = (int)eInteractMenu.kRight;
				break;
			case _15C6DD6D9.T_5B75ACD9.eChoicePositions.kDown:
				button = (int)eInteractMenu.kDown;
				break;
			case _15C6DD6D9.T_5B75ACD9.eChoicePositions.kLeft:
				button = (int)eInteractMenu.kLeft;
				break;
		}
		if (button >= 0 && button < buttonCount && shownChoices[button] == null)
		{
			return button;
		}
		for (int i = 0; i < buttonCount && i < shownChoices.Length; i++)
		{
			if (shownChoices[i] == null)
			{
				return i;
			}
		}
		return -1;
	}

	private void ClearChoices(UIChoiceMenu menu, _15C6DD6D9.T_5B75ACD9[] shownChoices)
	{
		for (int i = 0; i < shownChoices.Length; i++)
		{
			shownChoices[i] = null;
		}
		for (int i = 0; i < menu.m_choices.Length; i++)
		{
			menu.m_choices[i].Clear();
		}
	}
}
