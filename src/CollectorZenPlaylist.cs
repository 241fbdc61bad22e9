/*
 * Builds and edits the zen-mode jukebox playlist. Song buttons are taken from a pool of
 * RST_SongButton objects, for the mixtape sheet of the newest available, installed episode.
 * m_songList holds every shown song and m_playlist the chosen ones in play order, and
 * RefreshSongList rebuilds the button menu with playlist songs first and the rest after. While
 * browsing, m_selectedSong is null and m_buttons is enabled; in reorder mode a picked song is held
 * and the menu is disabled, and Update, SongClicked and the Pressed methods switch between these
 * states. The playlist persists as comma-separated song node names under the ZenPlaylist key,
 * loaded in Init and saved in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CollectorZenPlaylist : MonoBehaviour
{
    public enum ePlaylistOptions
    {
        kAdd,
        kSelect,
        kDone,
        kRemove,
        kStart,
        kBack
    }

    /// <summary>
    /// Navigable button menu; RefreshSongList and MoveSelected decide its order.
    /// </summary>
    public T_51AF6A60 m_buttons;

    public RST_SongButton m_song;
    public UITable m_table;
    public MenuButtonBar m_options;

    public UIDraggablePanel m_scrollView;

    public ZenLevelJukeboxWindow m_window;

    public PanelInputHandler m_arrowUp;
    public PanelInputHandler m_arrowDown;

    /// <summary>
    /// False until the first Init has built the pool; it also gates saving in OnDisable.
    /// </summary>
    bool m_init = false;

    /// <summary>
    /// Every song button shown for the current sheet, in game-data order.
    /// </summary>
    List<RST_SongButton> m_songList = new List<RST_SongButton>();
    /// <summary>
    /// Chosen songs in playback order. Its order also sets the first buttons of m_buttons, which
    /// MoveSelected relies on.
    /// </summary>
    List<RST_SongButton> m_playlist = new List<RST_SongButton>();

    T_6324229 m_songObjectPool;

    /// <summary>
    /// Song picked for reordering, or null while browsing. While it is set, up and down input moves
    /// it within m_playlist.
    /// </summary>
    RST_SongButton m_selectedSong;
    /// <summary>
    /// Episode number the song list was last built for; Init rebuilds only when this changes or the
    /// list is empty.
    /// </summary>
    int m_curEpisodeInstalled;
    string m_curSheetName = string.Empty;

    /// <summary>
    /// Both the pool's initial size and the number of objects added to it.
    /// </summary>
    const int kNumButtons = 10;
    /// <summary>
    /// After a rebuild, the down arrow shows only when there are more songs than this.
    /// </summary>
    const int kMaxDisplayedSongs = 8;
    /// <summary>
    /// Update uses this as an input-axis dead zone of 0.1, not as a time.
    /// </summary>
    const float kArrowRepeatDelay = 0.1f;
    const float kArrowHoldDelay = 0.5f;
    const string kPlayListKey = "ZenPlaylist";

    /// <summary>
    /// Each scroll-arrow hold step pans by kTranslateUp times 2.5, which is 0.1 units vertically.
    /// </summary>
    const float kScrollMultiplier = 2.5f;
    /// <summary>
    /// Row height used by SongHighlighted to map a button index to its vertical span.
    /// </summary>
    const float kSongHeight = 57f;
    static Vector2 kTranslateUp = new Vector2(0, 0.04f);

    float m_initialPos;

    /// <summary>
    /// Paces held up or down input in reorder mode; Init gives it kArrowHoldDelay.
    /// </summary>
    T_3A129DE7 m_arrowButtonTimer = new T_3A129DE7();

    // Update event.
    public void Update()
    {
        m_arrowButtonTimer.Update(Time.deltaTime);

        // Poll for inputs.
        if (m_window.AcceptingInput == true)
        {
            // With a song picked, the first press of up or down moves it at once, because the
            // timer is not running. Further moves wait for the timer to elapse, and releasing both
            // directions resets the timer so the next press moves immediately.
            if (m_selectedSong != null)
            {
                // Up means an axis value above 0.1 and down one below -0.1; up wins when both are
                // held.
                if (T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateUp, 1f, 1f, 1f) > kArrowRepeatDelay)
                {
                    if (m_arrowButtonTimer.IsElapsed || m_arrowButtonTimer.Running == false)
                    {
                        MoveUpPressed();
                        m_arrowButtonTimer.Restart();
                    }
                }
                else if (T_A6E913D1.Instance.m_inputManager.GetAxisAndKeyValue(eGameInput.kMenuNavigateDown, -1f, -1f, -1f) < -kArrowRepeatDelay)
                {
                    if (m_arrowButtonTimer.IsElapsed || m_arrowButtonTimer.Running == false)
                    {
                        MoveDownPressed();
                        m_arrowButtonTimer.Restart();
                    }
                }
                else
                {
                    m_arrowButtonTimer.Reset();
                }
            }
            else if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true) == eInputState.kDown)
            {
                // Select the song.
                if (m_buttons.SelectedButton != null)
                    SongClicked(m_buttons.SelectedButton as RST_SongButton);
            }
        }
        else
        {
            // Resetting here means a direction still held when input returns moves immediately.
            m_arrowButtonTimer.Reset();
        }
    }

    public RST_SongButton SelectedSong
    {
        get { return m_selectedSong; }
    }

    public List<RST_SongButton> Playlist
    {
        get { return m_playlist; }
    }

    // Initialises the menu.
    public void Init()
    {
        // The first call only creates the pool, the timer and the arrow callbacks; the song list
        // is filled and refreshed on later calls.
        if (m_init == false)
        {
            // The template m_song seeds the pool under its own parent, is registered with it, and
            // is hidden so only pooled copies show.
            m_songObjectPool = new T_6324229(m_song.gameObject, m_song.transform.parent, kNumButtons, 0);
            m_songObjectPool.Add(m_song.m_poolObject);
            m_song.gameObject.SetActive(false);

            // Populate the pool.
            m_songObjectPool.AddObjects(kNumButtons);

            m_arrowButtonTimer.Init(kArrowHoldDelay);

            // Holding an arrow pans the scroll view through ScrollUpPressed or ScrollDownPressed.
            m_arrowUp.m_holdCallback = ScrollUpPressed;
            m_arrowDown.m_holdCallback = ScrollDownPressed;

            m_init = true;
        }
        else
        {
            int newEpisodeInstalled = GetLastEpisodeInstalled();

            if (m_songList.Count == 0 || (newEpisodeInstalled != m_curEpisodeInstalled))
            {
                m_curEpisodeInstalled = newEpisodeInstalled;
                UpdateSongObjects(m_curEpisodeInstalled);

                // If the newest episode's sheet has no songs, lower episodes are tried down to 1.
                // For example, newest 3 with no E3Mixtape songs falls back to E2Mixtape;
                // m_curEpisodeInstalled keeps 3, so the fallback is not redone while the list
                // stays non-empty.
                while (m_songList.Count == 0 && newEpisodeInstalled > 1)
                {
                    newEpisodeInstalled--;
                    UpdateSongObjects(newEpisodeInstalled);
                }
                m_arrowUp.gameObject.SetActive(false);
                m_arrowDown.gameObject.SetActive(m_songList.Count > kMaxDisplayedSongs);
            }

            // Load playlists.
            LoadPlaylist();

            // A song left picked from a previous visit returns to browse state before the menu
            // reopens.
            if (m_selectedSong != null)
            {
                m_selectedSong.Select(false, true);
                m_selectedSong.Highlight(false, true);

                m_selectedSong = null;
            }

            m_arrowButtonTimer.Reset();

            m_buttons.enabled = true;
        }
    }



    /// <summary>
    /// Releases all pooled buttons, then takes one for each game-data song whose sheetName matches
    /// this episode's sheet, skipping a song already added. Setup receives the song's index in the
    /// full data list, not its index in m_songList.
    /// </summary>
    public void UpdateSongObjects(int curEpisode)
    {
        UpdateSheetName(curEpisode);

        ClearSongObjects();
        List<JALVEVIA.T_FDC26BEF> songs = T_A6E913D1.Instance.m_gameDataManager.songs;

        for (int i = 0; i < songs.Count; i++)
        {
            if (songs[i].sheetName != m_curSheetName)
                continue;

            bool songAlreadyIsAdded = false;
            for (int k = 0; k < m_songList.Count; k++)
            {
                if (m_songList[k] == null)
                    continue;
                if (m_songList[k].Song == songs[i])
                {
                    songAlreadyIsAdded = true;
                    break;
                }
            }

            if (songAlreadyIsAdded == true)
                continue;

            // Add new song.
            RST_SongButton obj = m_songObjectPool.GetObject().GetComponent<RST_SongButton>();
            obj.Setup(i, T_A6E913D1.Instance.m_gameDataManager.songs[i]);

            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            m_songList.Add(obj);
            m_buttons.AddButton(obj);
        }
    }

    // Set up the menu.
    public void Setup()
    {
        Init();
        this.gameObject.SetActive(true);
        RefreshSongList();

        m_scrollView.ResetPosition();
        m_arrowUp.gameObject.SetActive(false);

        m_initialPos = m_scrollView.transform.localPosition.y;
        // m_initialPos is captured after ResetPosition, so SongHighlighted measures rows from the
        // top-scrolled position.
        m_buttons.ResetMenu();
    }


    // Clears the playlist.
    public void ClearPlaylist()
    {
        for (int i = 0; i < m_playlist.Count; i++)
        {
            // Every playlist button is marked removed before the list is emptied, so no stale
            // playlist markers remain.
            m_playlist[i].Removed();
        }
        m_playlist.Clear();
        RefreshSongList();
    }

    // Selects all the songs.
    public void SelectAll()
    {
        for (int i = 0; i < m_songList.Count; i++)
        {
            m_playlist.Add(m_songList[i]);
            m_songList[i].Added();
        }
        RefreshSongList();
    }

    // Highlights a song.
    public void SongHighlighted(RST_SongButton _selectedSong, bool _highlighted, bool _fromSetup)
    {
        // Options by state: reorder mode shows Done and Remove, with Remove also shown on PC. A
        // highlighted playlist song shows Select and Remove, with Remove hidden on PC. Any other
        // focused button shows Add. Start shows whenever the playlist is non-empty, except in
        // reorder mode.
        if (m_selectedSong != null)
        {
            m_options.m_buttons[(int)ePlaylistOptions.kRemove].m_hideOnPC = false;
            SetOptions(false, false, true, true, false);
        }
        else if (_highlighted == true && m_playlist.Contains(_selectedSong) == true)
        {
            m_options.m_buttons[(int)ePlaylistOptions.kRemove].m_hideOnPC = true;
            SetOptions(false, true, false, true, m_playlist.Count > 0);
        }
        else if (m_buttons.SelectedButton != null)
        {
            SetOptions(true, false, false, false, m_playlist.Count > 0);
        }
        else
        {
            SetOptions(false, false, false, false, m_playlist.Count > 0);
        }

        // For a navigation highlight, the view moves just enough to show the row. Row index 2
        // spans m_initialPos + 114 to m_initialPos + 171; a row above the view's y moves it by the
        // difference, a row past y plus the panel height moves it by the overshoot, and
        // RestrictWithinBounds then clamps it.
        if (_highlighted == true && _fromSetup == false)
        {
            int index = m_buttons.m_buttons.IndexOf(_selectedSong);
            float buttonMin = (index * kSongHeight) + m_initialPos;
            float buttonMax = ((index + 1) * kSongHeight) + m_initialPos;

            if (buttonMin < m_scrollView.transform.localPosition.y)
            {
                Vector2 translation = Vector2.zero;
                translation.y = buttonMin - m_scrollView.transform.localPosition.y;

                m_scrollView.MoveRelative(translation);
                m_scrollView.RestrictWithinBounds(true);
                m_arrowUp.gameObject.SetActive(index > 0);
                m_arrowDown.gameObject.SetActive(true);
            }
            else if (buttonMax > (m_scrollView.transform.localPosition.y + m_scrollView.panel.height))
            {
                Vector2 translation = Vector2.zero;
                translation.y = buttonMax - (m_scrollView.transform.localPosition.y + m_scrollView.panel.height);
                m_scrollView.MoveRelative(translation);
                m_scrollView.RestrictWithinBounds(true);
                m_arrowUp.gameObject.SetActive(true);
                m_arrowDown.gameObject.SetActive(index < m_buttons.m_buttons.Count - 1);
            }
        }
    }

    /// <summary>
    /// Returns the highest episodeNumber among episodes that are not kUnavailable and whose content
    /// reports Installed; without a DLC manager every episode counts as installed. The result
    /// starts at 1, so episodes 1, 2 and 3 with 3 not installed give 2, and missing game data gives
    /// 1.
    /// </summary>
    public static int GetLastEpisodeInstalled()
    {
        int result = 1;
        if (T_A6E913D1.Instance != null
             && T_A6E913D1.Instance.m_gameDataManager != null
             && T_A6E913D1.Instance.m_gameDataManager.episodes != null)
        {
            for (int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
            {
                EpisodePlaythroughModel.eEpisodePlayState state = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[i].nodeName);
                T_4A7785DA.ContentState contentState = T_4A7785DA.ContentState.Installed;

                if (T_A6E913D1.Instance.m_dlcManager != null)
                    contentState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_gameDataManager.episodes[i].GetEpisodeProductID(), false);

                if (state != EpisodePlaythroughModel.eEpisodePlayState.kUnavailable
                    && result < T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber
                    && contentState == T_4A7785DA.ContentState.Installed)
                {
                    result = T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Walks episodes in list order. The first kInProgress episode numbered at least the highest
    /// finished one seen so far is returned at once; otherwise the highest finished number is
    /// returned, or 1. For example, 1 finished and 2 in progress gives 2.
    /// </summary>
    public static int GetEpisodeInProgress()
    {
        int result = 1;

        if (T_A6E913D1.Instance != null
             && T_A6E913D1.Instance.m_gameDataManager != null
             && T_A6E913D1.Instance.m_gameDataManager.episodes != null)
        {
            for (int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; i++)
            {
                EpisodePlaythroughModel.eEpisodePlayState state = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[i].nodeName);
                if (state == EpisodePlaythroughModel.eEpisodePlayState.kInProgress
                    || state == EpisodePlaythroughModel.eEpisodePlayState.kFinished)
                {
                    if (result <= T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber)
                    {
                        if (state == EpisodePlaythroughModel.eEpisodePlayState.kInProgress)
                        {
                            return T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber;
                        }
                        else
                        {
                            result = T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber;
                        }
                    }
                }
            }
        }

        return result;
    }


    public void UpdateSheetName(int curEpisodeInstalled)
    {
        // Episodes 1 to 4 map to their own mixtape sheet; any other number keeps this default.
        m_curSheetName = "E1Mixtape"; // default case
        switch (curEpisodeInstalled)
        {
            case 1:
                m_curSheetName = "E1Mixtape";
                break;
            case 2:
                m_curSheetName = "E2Mixtape";
                break;
            case 3:
                m_curSheetName = "E3Mixtape";
                break;
            case 4:
                m_curSheetName = "E4Mixtape";
                break;
        }
    }


    // Sets up the state of the options.
    public void SetOptions(bool _add, bool _select, bool _done, bool _remove, bool _start)
    {
        // Each flag sets the m_options button at its ePlaylistOptions value; only the Start call
        // passes true as the third argument.
        m_options.SetVisible((int)ePlaylistOptions.kAdd, _add, false);
        m_options.SetVisible((int)ePlaylistOptions.kSelect, _select, false);
        m_options.SetVisible((int)ePlaylistOptions.kDone, _done, false);
        m_options.SetVisible((int)ePlaylistOptions.kRemove, _remove, false);
        m_options.SetVisible((int)ePlaylistOptions.kStart, _start, true);
    }

    // Song is clicked.
    public void SongClicked(RST_SongButton _selectedSong)
    {
        // In reorder mode, only a click on the picked song ends reordering, and clicks on other
        // songs are ignored. While browsing, a playlist song is picked for reordering and any
        // other song is added and picked.
        if (m_selectedSong != null)
        {
            if (m_selectedSong == _selectedSong)
            {
                DonePressed();
            }
        }
        else if (m_playlist.Contains(_selectedSong) == true)
        {
            SelectPressed();
        }
        else
        {
            AddPressed();
        }
    }

    // Add pressed.
    public void AddPressed()
    {
        m_selectedSong = m_buttons.SelectedButton as RST_SongButton;
        m_playlist.Add(m_selectedSong);
        // Focus is set again after RefreshSongList, because that call clears and rebuilds the
        // menu's buttons.
        RefreshSongList();
        m_buttons.SelectedButton = m_selectedSong;
        m_selectedSong.Added();
        SelectSelected();
    }

    // Select pressed.
    public void SelectPressed()
    {
        m_selectedSong = m_buttons.SelectedButton as RST_SongButton;
        SelectSelected();
    }

    // Select is selected.
    public void SelectSelected()
    {
        m_selectedSong.Select(true, false);
        // m_buttons stays disabled while a song is picked; DonePressed and Init enable it again.
        m_buttons.enabled = false;
        SongHighlighted(m_selectedSong, true, false);
        RefreshNumbers();
    }

    // Move the selected song up.
    public void MoveUpPressed()
    {
        int selectedSongIndex = (m_playlist.IndexOf(m_selectedSong) - 1);
        // At the top slot nothing moves.
        if (selectedSongIndex < 0)
            return;
        MoveSelected(selectedSongIndex);
    }

    // Move the selected song down.
    public void MoveDownPressed()
    {
        int selectedSongIndex = (m_playlist.IndexOf(m_selectedSong) + 1);
        // At the last slot nothing moves.
        if (selectedSongIndex >= m_playlist.Count)
            return;
        MoveSelected(selectedSongIndex);
    }

    // Move the selected song.
    public void MoveSelected(int _newIndex)
    {
        // The picked song is removed and reinserted at the target, which shifts the neighbour by
        // one. For example, A,B,C with C picked and up pressed gives A,C,B. The menu button moves
        // to the same index, which matches because playlist buttons come first, and focus stays on
        // the picked song.
        m_playlist[_newIndex].NumberUpdate(_newIndex + 1);
        m_playlist.Remove(m_selectedSong);
        m_playlist.Insert(_newIndex, m_selectedSong);
        m_buttons.RemoveButton(m_selectedSong, false);
        m_buttons.AddButton(m_selectedSong, _newIndex);
        m_buttons.SelectedButton = m_selectedSong;
        RefreshNumbers();
    }

    // Done pressed.
    public void DonePressed()
    {
        // The song is kept in temp because m_selectedSong is cleared first, and SongHighlighted
        // must then see browse state to show the browse options.
        RST_SongButton temp = m_selectedSong;
        m_selectedSong.Select(false, false);
        m_buttons.enabled = true;
        m_buttons.SelectedButton = m_selectedSong;
        m_selectedSong = null;

        SongHighlighted(temp, true, false);
    }

    // Remove pressed.
    public void RemovePressed()
    {
        // Deselect the currently selected song if it is selected.
        if (m_selectedSong != null)
        {
            DonePressed();
        }

        // After leaving reorder mode, focus is on the formerly picked song, so that song is the
        // one removed. It then moves to the unplayed part of the list, with focus following it.
        RST_SongButton temp = m_buttons.SelectedButton as RST_SongButton;
        m_playlist.Remove(temp);
        RefreshSongList();
        m_buttons.SelectedButton = temp;
        temp.Removed();
    }

    public void ScrollUpPressed(PanelInputHandler button)
    {
        OnPan(this.gameObject, kTranslateUp);
    }

    public void ScrollDownPressed(PanelInputHandler button)
    {
        OnPan(this.gameObject, -kTranslateUp);
    }

    // Called when moving the mouse over the collider.
    public void OnPan(GameObject _go, Vector2 _value)
    {
        m_scrollView.OnPan(_value * kScrollMultiplier);

        // Each arrow shows according to whether the view can still move in that direction after
        // the pan.
        m_arrowUp.gameObject.SetActive(m_scrollView.shouldMoveUp);
        m_arrowDown.gameObject.SetActive(m_scrollView.shouldMoveDown);
    }

    // Refreshes the song list.
    public void RefreshSongList()
    {
        // Order is playlist songs in play order, then the remaining songs in m_songList order,
        // which get number -1. Names encode this: the first playlist song becomes SelectedSong000,
        // and an unplayed fifth song becomes Song004.
        m_buttons.ClearButtons();
        for (int i = 0; i < m_playlist.Count; i++)
        {
            m_playlist[i].NumberUpdate(i);
            m_buttons.AddButton(m_playlist[i]);
            m_playlist[i].gameObject.name = "SelectedSong" + i.ToString("000");
        }

        for (int i = 0; i < m_songList.Count; i++)
        {
            if (m_playlist.Contains(m_songList[i]) == false)
            {
                m_songList[i].NumberUpdate(-1);
                m_buttons.AddButton(m_songList[i]);
                m_songList[i].gameObject.name = "Song" + i.ToString("000");
            }
        }

        m_table.Reposition();
    }

    // Refreshes the playlist numbers.
    public void RefreshNumbers()
    {
        // Only playlist buttons are renumbered, since a move never changes the order of unplayed
        // songs.
        for (int i = 0; i < m_playlist.Count; i++)
        {
            m_playlist[i].NumberUpdate(i);
            m_playlist[i].gameObject.name = "SelectedSong" + i.ToString("000");
        }

        m_table.Reposition();
    }

    // Save the playlist.
    public void SavePlaylist()
    {
        // Node names are joined by commas; for example, nodes a and b give "a,b". An empty
        // playlist stores an empty string.
        string data = string.Empty;
        for (int i = 0; i < m_playlist.Count; i++)
        {
            data += m_playlist[i].Song.nodeName + ",";
        }

        data = data.TrimEnd(new char[] { ',' });

        T_4374D5FF.WriteString(kPlayListKey, data);
        T_4374D5FF.Save();
    }

    // Load the playlist.
    public void LoadPlaylist()
    {
        // Every song is first marked removed. Each saved name, in saved order, then adds the first
        // song not yet in the playlist whose node name matches exactly (case-sensitive). Names
        // with no song on the current sheet are dropped.
        string data = T_4374D5FF.ReadString(kPlayListKey, string.Empty);

        string[] songs = data.Split(new char[] { ',' });

        m_playlist.Clear();
        for (int i = 0; i < m_songList.Count; i++)
        {
            m_songList[i].Removed();
        }

        if (songs.Length > 0)
        {
            for (int i = 0; i < songs.Length; i++)
            {
                for (int j = 0; j < m_songList.Count; j++)
                {
                    if (m_songList[j].Song != null && m_songList[j].Song.nodeName.Equals(songs[i]))
                    {
                        try
                        {
							if (m_playlist.Contains(m_songList[j]) == false)
							{
	                            m_playlist.Add(m_songList[j]);
	                            m_songList[j].Added();
	                            break;
							}
                        }
                        catch (IndexOutOfRangeException ioore)
                        {
                            ioore.ToString();
                            break;
                        }
                    }
                }
            }

            RefreshSongList();
        }
        else
        {
            SelectAll();
        }
    }

    public void ClearSongObjects()
    {
        // m_playlist is not touched here; Init rebuilds it through LoadPlaylist right after a
        // rebuild.
        m_songObjectPool.ReleaseAllObjects();
        m_songList.Clear();
        m_buttons.ClearButtons();
    }

    // Updates whether or not the buttons are layered.
    public void UpdateAcceptingInput(bool _isLayered)
    {
        m_buttons.UpdateAcceptingInput(_isLayered);
    }

    public void SetControlType()
    {
    }

    public void OnDisable()
    {
        // Saving only after the first Init keeps a disable that happens before any setup from
        // writing an empty playlist.
        if (m_init)
            SavePlaylist();
    }
}
