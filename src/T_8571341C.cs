/*
 * Implements a tab whose pages follow episode progress. The number of pages is the highest episode
 * number in progress or finished, capped by the page array. OpenToTab skips the selection list and
 * opens directly on the current episode's page. Before any page change, the previously shown page
 * object is hidden.
 */
using UnityEngine;

public class T_8571341C : T_87122939
{
	public override void Init()
	{
		base.Init();
		for (int i = 0; i < m_pages.Length; i++)
		{
			m_pages[i].gameObject.SetActive(false);
		}
	}

	public override void OpenToTab()
	{
		base.gameObject.SetActive(true);
		UpdateNumPages();
		m_activeSprite.gameObject.SetActive(true);
		m_inactiveSprite.gameObject.SetActive(false);
		if (m_currentPage >= 0 && m_currentPage < m_pages.Length)
		{
			m_pages[m_currentPage].gameObject.SetActive(false);
		}
		// Episode numbers start at 1, so episode 2 opens page index 1. A number of 0 or less opens
		// the first page.
		if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber > 0)
		{
			m_selectedIndex = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber - 1;
		}
		else
		{
			m_selectedIndex = 0;
		}
		m_currentPage = m_selectedIndex;
		SetupSpecific();
	}

	public override void SetupSelection()
	{
		base.SetupSelection();
		UpdateNumPages();
		// The first three tab buttons are used. The second and third are shown only when there are
		// at least two or three pages.
		m_tabButtons[0].Setup(false);
		m_tabButtons[1].gameObject.SetActive(m_numPages > 1);
		if (m_numPages > 1)
		{
			m_tabButtons[1].Setup(false);
		}
		m_tabButtons[2].gameObject.SetActive(m_numPages > 2);
		if (m_numPages > 2)
		{
			m_tabButtons[2].Setup(false);
		}
		m_selection.ResetMenu();
	}

	public override void SetupSpecific()
	{
		base.SetupSpecific();
		// The left and right options are offered only when there is more than one page.
		m_window.ShowOptions(m_numPages > 1, m_numPages > 1, false, true, "Global_UI_Select", true);
	}

	public override void SetupPage()
	{
		base.SetupPage();
		if (m_currentPage >= 0 && m_currentPage < m_pages.Length)
		{
			m_pages[m_currentPage].Setup();
		}
	}

	public override void SelectInSelection()
	{
		if (m_currentPage >= 0 && m_currentPage < m_pages.Length)
		{
			m_pages[m_currentPage].gameObject.SetActive(false);
		}
		m_selectedIndex = m_selection.SelectedButtonIndex;
		m_currentPage = m_selectedIndex;
		base.SelectInSelection();
	}

	public override void LeftInSpecific()
	{
		// The old page is hidden before the base class moves to the next page; with a single page
		// the base does not move, so it stays visible.
		if (m_currentPage >= 0 && m_currentPage < m_pages.Length && m_numPages > 1)
		{
			m_pages[m_currentPage].gameObject.SetActive(false);
		}
		base.LeftInSpecific();
	}

	public override void RightInSpecific()
	{
		if (m_currentPage >= 0 && m_currentPage < m_pages.Length && m_numPages > 1)
		{
			m_pages[m_currentPage].gameObject.SetActive(false);
		}
		base.RightInSpecific();
	}

	public override void TextTriggered(_15C6DD6D9.T_311FD922 node, string text, string locKey)
	{
		base.TextTriggered(node, text, locKey);
	}

	public void UpdateNumPages()
	{
		m_numPages = 1;
		// The loop starts at the second-to-last episode, so the last list entry is never counted.
		// The count starts at 1 and rises to the highest episode number that is in progress or
		// finished. For example, if episodes 1 to 3 are finished, 4 is in progress and there are 3
		// pages, the count is 4, which is then capped to 3.
		for (int i = T_A6E913D1.Instance.m_gameDataManager.episodes.Count - 2; i >= 0; i--)
		{
			EpisodePlaythroughModel.eEpisodePlayState episodeStateByName = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[i].nodeName);
			if ((episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kInProgress || episodeStateByName == EpisodePlaythroughModel.eEpisodePlayState.kFinished) && m_numPages < T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber)
			{
				m_numPages = T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber;
			}
		}
		m_numPages = Mathf.Min(m_numPages, m_pages.Length);
	}

	public T_EEF48696[] m_pages;
}
