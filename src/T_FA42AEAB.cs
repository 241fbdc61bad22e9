using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Journal tab for character biographies. Bio data is static and shared by every instance, and it
/// is keyed by lower-cased node name. Pages whose name matches a key become unlocked pages, and
/// those marked ShouldShow make up the selectable list.
/// </summary>
public class T_FA42AEAB :  T_87122939
{
    private List<T_32AFC3D1> unlockedCharBioPages = new List<T_32AFC3D1>();
    private List<T_32AFC3D1> selectedCharBioPages = new List<T_32AFC3D1>();
    public static Dictionary<string, _15C6DD6D9.T_6468FA9D> s_charBioData = new Dictionary<string, _15C6DD6D9.T_6468FA9D>();

    // The tab base's fields, under the names this tab uses.
    private List<string> sortedSelectedPages { get { return m_availableLocations; } }
    private List<T_72D90E56> selectionButtons { get { return m_tabButtons; } }
    private string selectedButton { get { return m_selectedLocation; } set { m_selectedLocation = value; } }
    private int selectionMemory { get { return m_selectedIndex; } set { m_selectedIndex = value; } }
    private int m_totalPages { get { return m_numPages; } set { m_numPages = value; } }
    public T_FA42AEAB()
    {
    }
    
    public override void Init()
    {
        base.Init();
        LoadData();
    }
    

    public void LoadData()
    {
        // The data loads only once per process, because s_charBioData is static. A second Init
        // would otherwise Add the same keys again and throw.
        if (s_charBioData.Count == 0)
        {
            LoadCharacterBios(Application.streamingAssetsPath + "/Data/DataScripts/CharacterBios.et.bytes");
        }
    }

    void LoadCharacterBios(string _charBioProject)
    {
        _169E4A3E.T_1C4E8E29 loadedProject = GameDataManager.LoadDataProject(_charBioProject, true);
        if (loadedProject != null)
        {
            for (int i = 0; i < loadedProject.m_children.Count; ++i)
            {
                // Character Bio's
                if (loadedProject.m_children[i] is _15C6DD6D9.T_6468FA9D)
                {
                    _15C6DD6D9.T_6468FA9D t_charBioData = loadedProject.m_children[i] as _15C6DD6D9.T_6468FA9D;
                    // Keys are lower-cased so that AddPage, SelectInSelection and SetupSelection
                    // can match them without regard to case. Two bios whose names differ only in
                    // case would make Add throw.
                    s_charBioData.Add(t_charBioData.nodeName.ToLowerInvariant(), t_charBioData);
                }
            }
        }
    }

    public override void SetupSelection()
    {
        base.SetupSelection();
        // The list is rebuilt from scratch on each call. Because it follows dictionary enumeration
        // order, page indices are not stable between calls.
        selectedCharBioPages.Clear();
        using (Dictionary<string, _15C6DD6D9.T_6468FA9D>.Enumerator enumerator = s_charBioData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, _15C6DD6D9.T_6468FA9D> item = enumerator.Current;
                if (item.Value.ShouldShow)
                {
                    sortedSelectedPages.Add(item.Key);
                    for (int j = 0; j < selectionButtons.Count; j++)
                    {
                        if (selectionButtons[j].m_name.Equals(item.Key, System.StringComparison.CurrentCultureIgnoreCase))
                        {
                            // A button shows the unread mark while its bio has not been Seen.
                            selectionButtons[j].Setup(!item.Value.Seen);
                            for (int k = 0; k < unlockedCharBioPages.Count; k++)
                            {
                                if (unlockedCharBioPages[k].Data.nodeName.ToLowerInvariant().Equals(selectionButtons[j].m_name.ToLowerInvariant()))
                                {
                                    selectedCharBioPages.Add(unlockedCharBioPages[k]);
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        // Only bios that have both a matching button and an unlocked page are counted. Visible
        // bios that lack either one are left out of the page total.
        m_totalPages = selectedCharBioPages.Count;
        m_selection.ResetMenu();
    }

    public override void SetupSpecific()
    {
        base.SetupSpecific();
        m_window.ShowOptions(m_totalPages > 1, m_totalPages > 1, false, true, "Global_UI_Select", true);
        SetupPage();
    }

    public override void SetupPage()
    {
        base.SetupPage();
        // m_currentPage can be out of range when no bios are selected. In that case nothing is
        // shown or marked as seen.
        if (m_currentPage < selectedCharBioPages.Count && m_currentPage >= 0)
        {
            if (!selectedCharBioPages[m_currentPage].Initialized)
            {
                selectedCharBioPages[m_currentPage].ResetPage();
                // A page is built lazily the first time it is viewed. InstantTraversal runs after
                // ResetPage, so the content is filled into a fresh page.
                selectedCharBioPages[m_currentPage].Data.InstantTraversal();
            }
            selectedCharBioPages[m_currentPage].gameObject.SetActive(true);
            // The page is marked Seen before UpdateUnread runs, so the page being viewed no longer
            // counts as unread.
            selectedCharBioPages[m_currentPage].Data.Seen = true;
            UpdateUnread();
        }
    }

    public override void UpdateUnread()
    {
        base.UpdateUnread();
        using (Dictionary<string, _15C6DD6D9.T_6468FA9D>.Enumerator enumerator = s_charBioData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, _15C6DD6D9.T_6468FA9D> item = enumerator.Current;
                if (item.Value.ShouldShow && !item.Value.Seen)
                {
                    m_unreadSprite.gameObject.SetActive(true);
                    // The sprite is only ever switched on here, and the method stops at the first
                    // unread bio. Turning it off is left to the base implementation.
                    return;
                }
            }
        }
    }

    public override void SelectInSelection()
    {
        T_72D90E56 button = m_selection.SelectedButton as T_72D90E56;
        selectedButton = button.m_name;
        if (!string.IsNullOrEmpty(selectedButton) && sortedSelectedPages.Contains(selectedButton.ToLowerInvariant()))
        {
            selectionMemory = m_selection.SelectedButtonIndex;
            if (m_currentPage < selectedCharBioPages.Count)
            {
                selectedCharBioPages[m_currentPage].gameObject.SetActive(false);
            }
            for (int k = 0; k < selectedCharBioPages.Count; k++)
            {
                if (selectedCharBioPages[k].Data.nodeName.ToLowerInvariant().Equals(selectedButton.ToLowerInvariant()))
                {
                    // There is no break here, so if two pages share a name, the last one wins.
                    m_currentPage = k;
                }
            }
            base.SelectInSelection();
        }
    }

    public override void LeftInSpecific()
    {
        // When there is only one page, it stays active, because there is nowhere to move to.
        if ( m_currentPage < selectedCharBioPages.Count && m_totalPages > 1 )
        {
            selectedCharBioPages[m_currentPage].gameObject.SetActive(false);
        }
        base.LeftInSpecific();
    }

    public override void RightInSpecific()
    {
        if (m_currentPage < selectedCharBioPages.Count && m_totalPages > 1)
        {
            selectedCharBioPages[m_currentPage].gameObject.SetActive(false);
        }
        base.RightInSpecific();
    }

    public override void AddPage(T_32AFC3D1 page)
    {
        base.AddPage(page);
        // "biopage" is stripped from the object name, so for example "annabiopage" becomes the key
        // "anna". Pages with no bio entry are added to the base only and are not kept here.
        page.name = page.name.Replace("biopage", string.Empty);
        if (s_charBioData.ContainsKey(page.name))
        {
            _15C6DD6D9.T_6468FA9D data = s_charBioData[page.name];
            page.Setup(data);
            unlockedCharBioPages.Add(page);
            page.transform.parent = m_specific.transform;
            page.transform.localPosition = Vector3.zero;
            page.transform.localRotation = Quaternion.identity;
            page.transform.localScale = Vector3.one;
            page.gameObject.SetActive(false);
        }
    }

    public override void ResetTab()
    {
        base.ResetTab();
        for (int i = 0; i < unlockedCharBioPages.Count; i++)
        {
            unlockedCharBioPages[i].gameObject.SetActive(false);
        }
    }

    public override void TextTriggered(_15C6DD6D9.T_311FD922 _txt, string _triggerKey, string _newText)
    {
        base.TextTriggered(_txt, _triggerKey, _newText);
        // Text updates apply only when the page currently shown owns that text node.
        if (m_currentPage >= 0 && m_currentPage < selectedCharBioPages.Count && selectedCharBioPages[m_currentPage].Data == _txt)
        {
            selectedCharBioPages[m_currentPage].TextTriggered(_triggerKey, _newText);
        }
    }

    /// <summary>
    /// Sets a bio as visible by name, ignoring case. This has an effect only after the data has
    /// loaded; before that, the call does nothing.
    /// </summary>
    public static void CharBioUnlocked(string _pageName)
    {
        using (Dictionary<string, _15C6DD6D9.T_6468FA9D>.Enumerator enumerator = s_charBioData.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                KeyValuePair<string, _15C6DD6D9.T_6468FA9D> item = enumerator.Current;
                if (item.Value.nodeName.Equals(_pageName, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    item.Value.ShouldShow = true;
                    break;
                }
            }
        }
    }
}
