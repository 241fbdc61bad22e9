/*
 * Shows a paged how-to-play window where only the current entry of m_pages is active. Its text is
 * filled with the inputs for the current control scheme. Update polls left and right navigation
 * with a latch, so each push turns one page, and paging wraps at both ends. Text is rebuilt on
 * every page change and on each scheme change event.
 */
using UnityEngine;

public class T_CF3FA5DC : T_7D0B406F
{
	/// <summary>
	/// kExit = 3 matches the slot number used in OnOpen.
	/// </summary>
	public enum eHowToPlayOptions
	{
		kPrevious,
		kNext,
		kBack,
		kExit
	}

	public GameObject[] m_pages;

	public T_5D6C057E[] m_pageText;

	public MenuButtonBar m_options;

	private int _currentPage;

	private bool _navigationHeld;

	public override void Awake()
	{
		base.Awake();
		UICamera.onSchemeChange += SetControlType;
		SetControlType();
		m_blockPause = true;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		// Every open starts on the first page.
		_currentPage = 0;
		SetupPage();
		// The exit slot is shown only outside main-menu mode.
		m_options.SetVisible(3, T_A6E913D1.Instance.m_gameModeManager.CurrentMode != eGameMode.kMainMenu, true);
	}

	public void SetupPage()
	{
		for (int i = 0; i < m_pages.Length; i++)
		{
			// Exactly one page is active while _currentPage is within range.
			m_pages[i].gameObject.SetActive(i == _currentPage);
		}
		UpdatePageText();
	}

	private void Update()
	{
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_inputManager != null)
		{
			// _navigationHeld latches after one flip. It clears only when left is above -0.1 and
			// right is below 0.1, so holding right at 1.0 turns a single page until the stick
			// returns to the dead zone.
			if (!_navigationHeld && T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateLeft, -1f, -1f, -1f) < -0.1f)
			{
				PreviousPressed();
				_navigationHeld = true;
			}
			else if (!_navigationHeld && T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateRight, 1f, 1f, 1f) > 0.1f)
			{
				NextPressed();
				_navigationHeld = true;
			}
			else if (_navigationHeld && T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateLeft, -1f, -1f, -1f) > -0.1f && T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateRight, 1f, 1f, 1f) < 0.1f)
			{
				_navigationHeld = false;
			}
		}
	}

	public void PreviousPressed()
	{
		// Wraps backward; with 3 pages, 0 becomes -1 and then 2.
		_currentPage--;
		if (_currentPage < 0)
		{
			_currentPage = m_pages.Length - 1;
		}
		SetupPage();
	}

	public void NextPressed()
	{
		// Wraps forward; with 3 pages, 2 becomes 3 and then 0. The length check avoids a modulo by
		// zero.
		_currentPage++;
		if (m_pages.Length != 0)
		{
			_currentPage %= m_pages.Length;
		}
		SetupPage();
	}

	public void BackPressed()
	{
		Back();
	}

	public void ExitPressed()
	{
		// Closes this window first, then the pause window, then the settings window if it is still
		// active.
		Back();
		T_E7B3064D.Singleton.CloseWindow("PauseWindow");
		T_D25B278 window = T_E7B3064D.Singleton.GetWindow("DarkSettingsWindow");
		if (window != null && window.gameObject.activeInHierarchy)
		{
			window.CloseWindow();
		}
	}

	public void SetControlType()
	{
		UpdatePageText();
	}

	public override void UpdateAcceptingInput()
	{
		base.UpdateAcceptingInput();
		m_options.UpdateAcceptingInput(_113C1A8F5);
	}

	private void UpdatePageText()
	{
		// m_pageText is indexed by _currentPage, so it needs an entry for each reachable page. A
		// null entry leaves that page's text unchanged.
		if (!(m_pageText[_currentPage] != null))
		{
			return;
		}
		string text = string.Empty;
		// Only the Controller and KeyboardMouse schemes and pages 0 to 2 get text. Any other
		// scheme or page is left untouched.
		if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.Controller)
		{
			if (_currentPage == 0)
			{
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_HOWIMOVE_CONSOLE");
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kMovementXNegative));
				// [BUTTON2] and [BUTTON5] get the fixed "[PR]" token instead of a binding lookup.
				text = text.Replace("[BUTTON2]", "[PR]");
				text = text.Replace("[BUTTON3]", T_408CFC35.GetInlineString(eGameInput.kJog));
				text = text.Replace("[BUTTON4]", T_408CFC35.GetInlineString(eGameInput.kActionLeft) + T_408CFC35.GetInlineString(eGameInput.kActionUp) + T_408CFC35.GetInlineString(eGameInput.kActionRight) + T_408CFC35.GetInlineString(eGameInput.kActionDown));
				text = text.Replace("[BUTTON5]", "[PR]");
				string inlineString = T_408CFC35.GetInlineString(eGameInput.kOpenJournal);
				// Takes the first non-empty name, because Input.GetJoystickNames can hold empty
				// strings for unused slots.
				string[] joystickNames = Input.GetJoystickNames();
				string connectedJoystick = null;
				for (int i = 0; i < joystickNames.Length; i++)
				{
					if (!string.IsNullOrEmpty(joystickNames[i]))
					{
						connectedJoystick = joystickNames[i];
						break;
					}
				}
				// The journal glyph is replaced with "[XOLDSEL]" when it contains "XSEL" and
				// either no joystick is named or the first name, lowercased, lacks the checked
				// substring.
				if (inlineString.Contains("XSEL") && (connectedJoystick == null || !connectedJoystick.ToLowerInvariant().Contains("xbox one")))
				{
					inlineString = "[XOLDSEL]";
				}
				text = text.Replace("[BUTTON6]", inlineString);
				m_pageText[_currentPage].text = text;
			}
			else if (_currentPage == 1)
			{
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_BACKTALK");
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kActionLeft) + T_408CFC35.GetInlineString(eGameInput.kActionUp) + T_408CFC35.GetInlineString(eGameInput.kActionRight));
				m_pageText[_currentPage].text = text;
			}
			else if (_currentPage == 2)
			{
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_OTHER_CONSOLE");
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kCheckObjective));
				m_pageText[_currentPage].text = text;
			}
		}
		else if (T_408CFC35.CurrentScheme == UICamera.ControlScheme.KeyboardMouse)
		{
			if (_currentPage == 0)
			{
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_HOWIMOVE_PC");
				// The four movement bindings are joined in the order Y+, X-, Y-, X+.
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kMovementYPositive) + T_408CFC35.GetInlineString(eGameInput.kMovementXNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementYNegative) + T_408CFC35.GetInlineString(eGameInput.kMovementXPositive));
				text = text.Replace("[BUTTON2]", "[MOUSE]");
				text = text.Replace("[BUTTON3]", T_408CFC35.GetInlineString(eGameInput.kJog));
				text = text.Replace("[BUTTON4]", T_408CFC35.GetInlineString(eGameInput.kInteract));
				text = text.Replace("[BUTTON5]", T_408CFC35.GetInlineString(eGameInput.kActionUp) + T_408CFC35.GetInlineString(eGameInput.kActionLeft) + T_408CFC35.GetInlineString(eGameInput.kActionDown) + T_408CFC35.GetInlineString(eGameInput.kActionRight));
				text = text.Replace("[BUTTON6]", T_408CFC35.GetInlineString(eGameInput.kResetCamera));
				text = text.Replace("[BUTTON7]", T_408CFC35.GetInlineString(eGameInput.kOpenJournal));
				m_pageText[_currentPage].text = text;
			}
			else if (_currentPage == 1)
			{
				// Page 1 uses the same key and bindings under both schemes.
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_BACKTALK");
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kActionLeft) + T_408CFC35.GetInlineString(eGameInput.kActionUp) + T_408CFC35.GetInlineString(eGameInput.kActionRight));
				m_pageText[_currentPage].text = text;
			}
			else if (_currentPage == 2)
			{
				text = T_A7F32A9D.Get("HOWTOPLAY_UI_OTHER_PC");
				text = text.Replace("[BUTTON1]", T_408CFC35.GetInlineString(eGameInput.kCheckObjective));
				m_pageText[_currentPage].text = text;
			}
		}
	}

	private void OnDestroy()
	{
		// Matches the subscription in Awake.
		UICamera.onSchemeChange -= SetControlType;
	}
}
