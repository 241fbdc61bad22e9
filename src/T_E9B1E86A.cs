/*
 * Runs a window that shows one of two menu panels, SMS or journal, and switches between them from
 * horizontal stick or key input. Awake fills a list whose index order must match the eMenus
 * values, because SetActiveMenu turns the enum straight into an index. Update polls input each
 * frame and routes it to Back, AdvanceMenu or RetreatMenu. OnOpen reapplies the stored
 * m_activeMenu, which _Close resets to journal.
 */
using System.Collections.Generic;
using UnityEngine;

public class T_E9B1E86A : T_7D0B406F
{
	public enum eMenus
	{
		kSMS,
		kJournal,
		kNumEntries
	}

	public GameObject m_smsPlaceholder;

	public GameObject m_journalPlaceholder;

	public eMenus m_activeMenu = eMenus.kJournal;

	/// <summary>
	/// Latch that allows one menu change per stick push; it clears only once the axis falls back
	/// inside the threshold.
	/// </summary>
	private bool m_axisHeld;

	private List<GameObject> m_menuObjects = new List<GameObject>();

	public float HorizontalAxisTriggerThreshold = 0.2f;

	public override void Awake()
	{
		base.Awake();
		// Clearing first keeps the list at two entries if Awake runs again; index 0 is SMS and
		// index 1 is journal.
		m_menuObjects.Clear();
		m_menuObjects.Add(m_smsPlaceholder);
		m_menuObjects.Add(m_journalPlaceholder);
	}

	public override void OnOpen()
	{
		base.OnOpen();
		SetActiveMenu(m_activeMenu);
	}

	public override void ResetWindow()
	{
		SetActiveMenu(eMenus.kJournal);
	}

	public void Update()
	{
		float axis = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMovementXPositive);
		// A back or open-journal press takes priority over any stick movement in the same frame.
		if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuBack, true, true, true) == eInputState.kDown || T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenJournal, true, true, true) == eInputState.kDown)
		{
			Back();
		}
		else if (Mathf.Abs(axis) < HorizontalAxisTriggerThreshold)
		{
			m_axisHeld = false;
		}
		else if (axis > HorizontalAxisTriggerThreshold && !m_axisHeld)
		{
			AdvanceMenu();
			m_axisHeld = true;
		}
		else if (axis < -HorizontalAxisTriggerThreshold && !m_axisHeld)
		{
			RetreatMenu();
			m_axisHeld = true;
		}
	}

	public void AdvanceMenu()
	{
		// With two menus this toggles: SMS (0) becomes 1 (journal), journal (1) becomes 2 % 2 = 0
		// (SMS).
		SetActiveMenu((eMenus)(((int)(m_activeMenu + 1)) % 2));
	}

	public void RetreatMenu()
	{
		// C# keeps the sign on %, so SMS gives (0 - 1) % 2 = -1, and Abs turns that into 1
		// (journal); journal gives 0 (SMS).
		SetActiveMenu((eMenus)Mathf.Abs((((int)m_activeMenu) - 1) % 2));
	}

	private void SetActiveMenu(eMenus menu)
	{
		// Every panel is hidden first, so exactly the chosen one stays visible.
		for (int i = 0; i < m_menuObjects.Count; i++)
		{
			m_menuObjects[i].SetActive(false);
		}
		m_activeMenu = menu;
		m_menuObjects[(int)m_activeMenu].SetActive(true);
	}

	public void OpenJournalMenu()
	{
		SetActiveMenu(eMenus.kJournal);
	}

	public void OpenSMSMenu()
	{
		SetActiveMenu(eMenus.kSMS);
	}

	public override void _Close()
	{
		base._Close();
		// Only the stored value changes here; the panels switch on the next OnOpen.
		m_activeMenu = eMenus.kJournal;
		T_A6E913D1.Instance.m_gameModeManager.isDebug = false;
		T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = false;
	}
}
