/*
 * Provides the base tab, which switches between a selection list and a page view. Init collects
 * the list's T_72D90E56 buttons and their non-empty names. ActivateTab shows the list, and
 * choosing an entry calls SetupSpecific, which draws the page through the overridable SetupPage.
 * Left and right wrap around the pages, back returns to the list, and ResetTab hides the tab and
 * locks every button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class T_87122939 : MonoBehaviour
{
	public virtual void Init()
	{
		DeactivateTab();
		m_unreadSprite.gameObject.SetActive(false);
		for (int i = 0; i < m_selection.m_buttons.Count; i++)
		{
			// Buttons of other types in the list are skipped, so m_tabButtons can be shorter than
			// the selection list.
			T_72D90E56 button = m_selection.m_buttons[i] as T_72D90E56;
			if (button != null)
			{
				m_tabButtons.Add(button);
				if (!string.IsNullOrEmpty(button.m_name))
				{
					m_buttonNames.Add(button.m_name);
				}
			}
		}
	}

	public virtual void OpenToTab()
	{
		ActivateTab();
	}

	public virtual void ActivateTab()
	{
		base.gameObject.SetActive(true);
		m_activeSprite.gameObject.SetActive(true);
		m_inactiveSprite.gameObject.SetActive(false);
		SetupSelection();
	}

	public virtual void UpdateAcceptingInput(bool accepting)
	{
		m_selection.UpdateAcceptingInput(accepting);
	}

	public virtual void SetupSelection()
	{
		m_selection.gameObject.SetActive(true);
		m_specific.gameObject.SetActive(false);
		m_window.ShowOptions(false, false, true, true, "Global_UI_Select", true);
		UpdateUnread();
	}

	public virtual void SetupSpecific()
	{
		m_selection.gameObject.SetActive(false);
		m_specific.gameObject.SetActive(true);
		SetupPage();
		UpdateUnread();
	}

	public virtual void SetupPage()
	{
	}

	public virtual void UpdateUnread()
	{
		if (m_unreadSprite != null)
		{
			m_unreadSprite.gameObject.SetActive(false);
		}
	}

	public virtual void SelectInSelection()
	{
		SetupSpecific();
		// The page sound plays only when there is at least one page.
		if (m_numPages > 0)
		{
			CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
		}
	}

	public virtual void SelectInSpecific()
	{
	}

	public virtual void BackInSpecific()
	{
		SetupSelection();
		CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
	}

	public virtual void LeftInSpecific()
	{
		// Paging needs at least two pages. Stepping left from index 0 with 3 pages wraps to index
		// 2.
		if (m_numPages > 1)
		{
			m_currentPage--;
			if (m_currentPage < 0)
			{
				m_currentPage = m_numPages - 1;
			}
			SetupPage();
			CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
		}
	}

	public virtual void RightInSpecific()
	{
		if (m_numPages > 1)
		{
			m_currentPage++;
			// Stepping right wraps around, so index 2 with 3 pages becomes 0.
			m_currentPage %= m_numPages;
			SetupPage();
			CriAudioManager.Singleton.Play(T_7F8868E.s_pageParams, 0L, -1f, false);
		}
	}

	public virtual void TextTriggered(_15C6DD6D9.T_311FD922 node, string text, string locKey)
	{
	}

	public virtual void UpdateControlType()
	{
	}

	[HideInInspector]
	public bool m_accessible = true;

	public T_7F8868E m_window;

	public UISprite m_activeSprite;

	public UISprite m_inactiveSprite;

	public UISprite m_unreadSprite;

	public T_51AF6A60 m_selection;

	public GameObject m_specific;

	protected string m_selectedLocation;

	protected int m_selectedIndex;

	protected int m_currentPage;

	protected int m_numPages;

	protected List<T_72D90E56> m_tabButtons = new List<T_72D90E56>();

	protected List<string> m_buttonNames = new List<string>();

	protected List<string> m_availableLocations = new List<string>();

	public virtual void AddPage(T_32AFC3D1 page)
	{
		// The name is lower-cased before "(clone)" is removed, so "Poster(Clone)" becomes
		// "poster".
		page.name = page.name.ToLowerInvariant().Replace("(clone)", string.Empty);
		// The page is placed under the page view with an identity local transform and hidden until
		// needed.
		page.transform.parent = m_specific.transform;
		page.transform.localPosition = Vector3.zero;
		page.transform.localRotation = Quaternion.identity;
		page.transform.localScale = Vector3.one;
		page.gameObject.SetActive(false);
	}

	public virtual void DeactivateTab()
	{
		base.gameObject.SetActive(false);
		m_activeSprite.gameObject.SetActive(false);
		m_inactiveSprite.gameObject.SetActive(true);
	}

	public virtual void ExitTab()
	{
	}

	public virtual void ResetTab()
	{
		DeactivateTab();
		// The inactive sprite stays visible only for tabs marked accessible.
		m_inactiveSprite.gameObject.SetActive(m_accessible);
		m_unreadSprite.gameObject.SetActive(false);
		m_availableLocations.Clear();
		for (int i = 0; i < m_tabButtons.Count; i++)
		{
			m_tabButtons[i].Lock();
		}
	}
}
