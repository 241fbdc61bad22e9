/*
 * Shows journal entries as pages in a tab, with one set of pages for ordinary journal entries and
 * another for entries tied to the dream scene the player is in. LoadData parses the journal data
 * files once into static tables. AddPage matches each page object to its entry by name and files
 * it as a journal or dream page, and PagesAdded then orders both lists. UpdatePageCount rebuilds
 * the visible list from the current scene and unlock state. ResetTab picks a starting page from
 * saved state and the current episode, and SetupPage shows that page, marks it seen and saves it
 * back to game state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DiaryTab : T_87122939 {
	public UILabel m_pageNum;

	/// <summary>
	/// Pages whose entry has no dream scene; filled by AddPage and ordered by PagesAdded.
	/// </summary>
	List<T_32AFC3D1> m_journalPages = new List<T_32AFC3D1>();
	/// <summary>
	/// Pages whose entry names a dream scene, across all scenes; UpdatePageCount keeps only the
	/// current scene's.
	/// </summary>
	List<T_32AFC3D1> m_dreamPages = new List<T_32AFC3D1>();
	/// <summary>
	/// Rebuilt by UpdatePageCount; m_currentPage indexes this list, not the two source lists.
	/// </summary>
	List<T_32AFC3D1> m_visiblePages = new List<T_32AFC3D1>();
	/// <summary>
	/// Per day, the lowest dictionary index among that day's entries. Each slot starts at 999, so
	/// the first matching entry replaces it. A slot left at 999 is past any page count, and
	/// SetupPage then falls back to page 0.
	/// </summary>
	static int[] m_episodeFirstPage = new int[4] { 999, 999, 999, 999 };
	/// <summary>
	/// Lower-cased names of scenes that have at least one dream entry, each stored once.
	/// </summary>
	static List<string> m_dreamScenes = new List<string>();
	/// <summary>
	/// Day of the entries the diary opened on; indexes m_episodeFirstPage.
	/// </summary>
	int m_currentEpisode = 0;

	// The tab's page count, under the name this tab uses, so the base tab pages through it.
	int m_pageCount
	{
		get { return m_numPages; }
		set { m_numPages = value; }
	}

	/// <summary>
	/// Matching is exact against the lower-cased stored names. It is false when no scene is loaded.
	/// </summary>
	bool IsInDreamScene
	{
		get
		{
			if (T_A6E913D1.Instance.m_gameDataManager.currentScene != null)
			{
				return m_dreamScenes.Contains(T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName());
			}
			return false;
		}
	}

	string EpisodeStateKey
	{
		get
		{
			return "DiaryEpisode";
		}
	}

	string PageStateKey
	{
		get
		{
			return "DiaryPage";
		}
	}

	public override void Init()
	{
		base.Init();
		LoadData();
	}

	public void LoadData()
	{
		// s_journalData is static, as are the first pages and dream scenes taken from it, so the
		// files are parsed once per session however many tabs run Init.
		if (s_journalData.Count == 0)
		{
			string folder = Application.streamingAssetsPath + "/Data/DataScripts/";
			LoadJournalFiles(folder + "Journals_DIALOG.et.bytes", folder + "Journals.et.bytes");
			LoadJournalFiles(folder + "E2_Journals_DIALOG.et.bytes", folder + "E2_Journals.et.bytes");
			LoadJournalFiles(folder + "E3_Journals_DIALOG.et.bytes", folder + "E3_Journals.et.bytes");
		}
	}

	/// <summary>
	/// Adds each journal node of the data project to s_journalData under its lower-cased node name
	/// and skips other node types. Dictionary.Add throws if that name is already a key, including
	/// one added from an earlier file pair.
	/// </summary>
	void LoadJournalFiles(string dialogPath, string dataPath)
	{
		_169E4A3E.T_1C4E8E29 dialogProject = GameDataManager.LoadDataProject(dialogPath, true);
		_169E4A3E.T_1C4E8E29 dataProject = GameDataManager.LoadDataProject(dataPath, true);
		if (dataProject != null)
		{
			for (int i = 0; i < dataProject.m_children.Count; i++)
			{
				if (dataProject.m_children[i] is _15C6DD6D9.T_6483A877)
				{
					_15C6DD6D9.T_6483A877 journalNode = dataProject.m_children[i] as _15C6DD6D9.T_6483A877;
					s_journalData.Add(journalNode.nodeName.ToLowerInvariant(), journalNode);
					// Only days 0 to 3 are tracked. For example, if a day-1 entry becomes the
					// sixth key while slot 1 still holds 999, the slot becomes 5.
					if (journalNode.day >= 0 && journalNode.day < m_episodeFirstPage.Length && i < m_episodeFirstPage[journalNode.day])
					{
						// Stores the 0-based index of the entry just added, taking the smallest
						// value seen for each day.
						m_episodeFirstPage[journalNode.day] = Mathf.Min(s_journalData.Count - 1, m_episodeFirstPage[journalNode.day]);
					}
					if (!string.IsNullOrEmpty(journalNode.dreamScene) && !m_dreamScenes.Contains(journalNode.dreamScene.ToLowerInvariant()))
					{
						m_dreamScenes.Add(journalNode.dreamScene.ToLowerInvariant());
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens straight to the page view, hiding the selection view. It recounts pages before
	/// SetupSpecific so the page arrows match the new count.
	/// </summary>
	public override void OpenToTab()
	{
		gameObject.SetActive(true);
		m_activeSprite.gameObject.SetActive(true);
		m_inactiveSprite.gameObject.SetActive(false);
		m_selection.gameObject.SetActive(false);
		m_specific.gameObject.SetActive(true);
		UpdatePageCount();
		SetupSpecific();
	}

	public override void SetupSelection()
	{
		OpenToTab();
	}

	public override void SetupSpecific()
	{
		base.SetupSpecific();
		// Left and right options are offered only when more than one page is visible.
		m_window.ShowOptions(m_pageCount > 1, m_pageCount > 1, false, true, "Global_UI_Select", true);
	}

	/// <summary>
	/// Recounts first so the search runs over the current scene's list. The match ignores case, and
	/// the matching index is stored both locally and in game state. Nothing changes if the name is
	/// empty or no visible page matches.
	/// </summary>
	public void SetCurrentPageFromDataScriptName(string dataScriptName)
	{
		if (!string.IsNullOrEmpty(dataScriptName))
		{
			UpdatePageCount();
			for (int i = 0; i < m_visiblePages.Count; i++)
			{
				if (m_visiblePages[i].Data.nodeName.Equals(dataScriptName, StringComparison.OrdinalIgnoreCase))
				{
					m_currentPage = i;
					T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(PageStateKey, i);
					break;
				}
			}
		}
	}

	public override void SetupPage()
	{
		base.SetupPage();
		// With no visible pages, the window switches to the people tab instead.
		if (m_visiblePages.Count == 0)
		{
			m_window.PeopleTabClicked();
		}
		else if (m_currentPage < m_visiblePages.Count && m_currentPage >= 0)
		{
			// An index at or past the page count becomes the episode's first page. If that is
			// still out of range, for example a slot left at 999, the next line sets it to 0.
			m_currentPage = ((m_currentPage >= m_pageCount) ? m_episodeFirstPage[m_currentEpisode] : m_currentPage);
			m_currentPage = ((m_currentPage >= m_pageCount) ? 0 : m_currentPage);
			// A page that is not yet built or whose entry is unseen is reset, and its entry goes
			// to the ambient manager. The current mode is passed along only when it is the
			// free-roam type.
			if (!m_visiblePages[m_currentPage].Initialized || !m_visiblePages[m_currentPage].Data.Seen)
			{
				m_visiblePages[m_currentPage].ResetPage();
				_169E4A3E.T_F53DDC15 freeRoamMode = null;
				if (T_A6E913D1.Instance.m_graphManager.currentMode is _15C6DD6D9.T_A0855345)
				{
					freeRoamMode = T_A6E913D1.Instance.m_graphManager.currentMode;
				}
				T_A6E913D1.Instance.m_ambientManager.HandleGenericEntryObject(m_visiblePages[m_currentPage].Data, true, freeRoamMode);
			}
			m_visiblePages[m_currentPage].gameObject.SetActive(true);
			// In dream scenes the page is neither saved nor marked seen.
			if (!IsInDreamScene)
			{
				T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(PageStateKey, m_currentPage);
				m_visiblePages[m_currentPage].Data.Seen = true;
			}
			UpdateUnread();
		}
		else
		{
			// A negative index moves to the first page and a too-large one to the last, then
			// SetupPage runs again. The early return skips the label, which the repeated call
			// writes.
			if (m_currentPage < 0)
			{
				m_currentPage = 0;
				SetupPage();
				return;
			}
			m_currentPage = m_visiblePages.Count - 1;
			SetupPage();
			return;
		}
		// Shows a 1-based position, so index 2 of 5 pages reads "3/5" after the localized prefix.
		m_pageNum.text = T_A7F32A9D.Get("DIARYTAB_CODE_PAGE") + " " + (m_currentPage + 1) + "/" + m_pageCount;
	}

	public override void UpdateUnread()
	{
		base.UpdateUnread();
		// Only switches the unread marker on. In a dream scene, any unseen dream entry from any
		// scene turns it on; elsewhere, any unlocked, unseen non-dream entry does.
		if (IsInDreamScene)
		{
			foreach (KeyValuePair<string, _15C6DD6D9.T_6483A877> entry in s_journalData)
			{
				if (!string.IsNullOrEmpty(entry.Value.dreamScene) && !entry.Value.Seen)
				{
					m_unreadSprite.gameObject.SetActive(true);
					break;
				}
			}
			return;
		}
		foreach (KeyValuePair<string, _15C6DD6D9.T_6483A877> entry in s_journalData)
		{
			if (string.IsNullOrEmpty(entry.Value.dreamScene) && entry.Value.ShouldShow && !entry.Value.Seen)
			{
				m_unreadSprite.gameObject.SetActive(true);
				break;
			}
		}
	}

	public override void SelectInSelection()
	{
	}

	public override void BackInSpecific()
	{
		m_window.Back();
	}

	public override void LeftInSpecific()
	{
		// Hides the outgoing page before the base tab moves the index; with one page nothing is
		// hidden.
		if (m_currentPage < m_visiblePages.Count && m_pageCount > 1)
		{
			m_visiblePages[m_currentPage].gameObject.SetActive(false);
		}
		base.LeftInSpecific();
	}

	public override void RightInSpecific()
	{
		if (m_currentPage < m_visiblePages.Count && m_pageCount > 1)
		{
			m_visiblePages[m_currentPage].gameObject.SetActive(false);
		}
		base.RightInSpecific();
	}

	/// <summary>
	/// The page's GameObject name must equal the lower-cased entry key. A page with no entry still
	/// goes to the base tab but to neither list.
	/// </summary>
	public override void AddPage(T_32AFC3D1 page)
	{
		base.AddPage(page);
		if (s_journalData.ContainsKey(page.name))
		{
			_15C6DD6D9.T_6483A877 journalNode = s_journalData[page.name];
			page.Setup(journalNode);
			if (string.IsNullOrEmpty(journalNode.dreamScene))
			{
				m_journalPages.Add(page);
			}
			else
			{
				m_dreamPages.Add(page);
			}
		}
	}

	public void PagesAdded()
	{
		// Must run after every AddPage call; the page order is set by culture-aware name
		// comparison.
		m_journalPages.Sort((T_32AFC3D1 first, T_32AFC3D1 second) => first.name.CompareTo(second.name));
		m_dreamPages.Sort((T_32AFC3D1 first, T_32AFC3D1 second) => first.name.CompareTo(second.name));
	}

	public override void TextTriggered(_15C6DD6D9.T_311FD922 node, string textKey, string text)
	{
		base.TextTriggered(node, textKey, text);
		// Forwards text only when the triggering node is the entry of the page being shown.
		if (m_visiblePages[m_currentPage].Data == node)
		{
			m_visiblePages[m_currentPage].TextTriggered(textKey, text);
		}
	}

	public static Dictionary<string, _15C6DD6D9.T_6483A877> s_journalData = new Dictionary<string, _15C6DD6D9.T_6483A877>();

	/// <summary>
	/// Lets a journal entry appear by setting ShouldShow. Both names are lower-cased before
	/// comparing, and only the first match changes.
	/// </summary>
	public static void JournalPageUnlocked(string pageName)
	{
		foreach (KeyValuePair<string, _15C6DD6D9.T_6483A877> entry in s_journalData)
		{
			if (entry.Value.nodeName.ToLowerInvariant().Equals(pageName.ToLowerInvariant()))
			{
				entry.Value.ShouldShow = true;
				break;
			}
		}
	}

	/// <summary>
	/// Dream scenes show only that scene's dream pages. Elsewhere only unlocked non-dream pages
	/// show. The base page count follows the result.
	/// </summary>
	public void UpdatePageCount()
	{
		m_visiblePages.Clear();
		if (IsInDreamScene)
		{
			string currentSceneName = T_A6E913D1.Instance.m_gameDataManager.GetCurrentSceneName();
			for (int i = 0; i < m_dreamPages.Count; i++)
			{
				_15C6DD6D9.T_6483A877 journalNode = m_dreamPages[i].Data as _15C6DD6D9.T_6483A877;
				if (!string.IsNullOrEmpty(journalNode.dreamScene) && journalNode.dreamScene.ToLowerInvariant().Equals(currentSceneName))
				{
					m_visiblePages.Add(m_dreamPages[i]);
				}
			}
		}
		else
		{
			for (int j = 0; j < m_journalPages.Count; j++)
			{
				_15C6DD6D9.T_6483A877 journalNode = m_journalPages[j].Data as _15C6DD6D9.T_6483A877;
				if (string.IsNullOrEmpty(journalNode.dreamScene) && journalNode.ShouldShow)
				{
					m_visiblePages.Add(m_journalPages[j]);
				}
			}
		}
		m_pageCount = m_visiblePages.Count;
	}

	public override void ResetTab()
	{
		// Every page is hidden first. A dream scene always starts at page 0. Otherwise: an episode
		// of 4 or more resumes the saved page, the same episode as saved resumes the saved page,
		// and a new episode is saved and jumps to its first page. For example, saved 1 and current
		// 2 store 2 and set the page to m_episodeFirstPage[2].
		base.ResetTab();
		for (int i = 0; i < m_dreamPages.Count; i++)
		{
			m_dreamPages[i].gameObject.SetActive(false);
		}
		for (int j = 0; j < m_journalPages.Count; j++)
		{
			m_journalPages[j].gameObject.SetActive(false);
		}
		if (IsInDreamScene)
		{
			m_currentEpisode = 0;
			m_currentPage = 0;
			return;
		}
		int currentEpisodeNumber = T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber;
		// Game state holds floats, so the episode and page are truncated to int.
		int savedEpisode = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(EpisodeStateKey, 0f);
		if (currentEpisodeNumber >= m_episodeFirstPage.Length)
		{
			m_currentEpisode = m_episodeFirstPage.Length;
			m_currentPage = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(PageStateKey, 0f);
		}
		else if (savedEpisode == currentEpisodeNumber)
		{
			m_currentEpisode = savedEpisode;
			m_currentPage = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(PageStateKey, 0f);
		}
		else
		{
			T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(EpisodeStateKey, currentEpisodeNumber);
			m_currentEpisode = currentEpisodeNumber;
			if (m_currentEpisode < 0 || m_currentEpisode > m_episodeFirstPage.Length)
			{
				m_currentEpisode = 0;
			}
			m_currentPage = m_episodeFirstPage[m_currentEpisode];
			T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(PageStateKey, m_currentPage);
		}
	}
}
