/*
 * Shows, for each story episode, what share of players made each choice, either world-wide or
 * among friends, using one major and one minor choice panel per episode. On open it selects the
 * last episode in the run of finished episodes from the first, builds that panel and requests
 * world stats. The tab buttons cycle through the finished episodes, and each move requests stats
 * again. Stats replies are JSON whose "d.results" list is written into both panels for the current
 * episode, with retries on failure. Connection checks can show a popup and a scrolling banner, and
 * manual refreshes are rate-limited by a list of timestamps that is pruned every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using OSuite;

public class T_35562F97 : T_7D0B406F {


    /// <summary>
    /// One panel per episode in each array, indexed by the zero-based m_nCurrentEpisode.
    /// </summary>
    public ChoiceStatsPanel[] m_majorChoices;
    public ChoiceStatsPanel[] m_minorChoices;
    public GameObject m_refreshing;
    public UITexture m_worldIcon;
    public UITexture m_friendsIcon;
    public T_A243E23D m_episodeTitle;
    public MenuButtonBar m_options;
    public T_9E2FDFCF m_tabLeftButton;
    public UISprite m_pcLeft;
    public T_9E2FDFCF m_tabRightButton;
    public UISprite m_pcRight;
    public UIPanel m_scrollingPanel;
    public T_2C4BC087 m_scrollingTweenReset;
    public TweenPosition m_scrollingTween;
    public T_A243E23D m_scrollingLabel;


    /// <summary>
    /// Seconds of scrolling per pixel of travel, used in ToggleMessage. Example: a 500-wide label
    /// in a 250-wide panel scrolls for (500 + 250) * 0.008 = 6 seconds.
    /// </summary>
    private float m_fRollOverSpeed = 0.008f; // 8sec/1000width
    /// <summary>
    /// Retry budget shared by the world and friend callbacks. It is reset to 3 after a successful
    /// retry or once it runs out.
    /// </summary>
    private int m_nTriesLeft = 3;



    /// <summary>
    /// Each value is cast to int and used as the button index in m_options.SetVisible, so
    /// reordering these changes which button is toggled.
    /// </summary>
    public enum eChoicesOptions {
        kMajor,
        kMinor,
        kWorld,
        kFriends,
        kBack,
        kExit,
        kRefresh
    }

    private bool m_bServerRefreshing = false;
    private bool m_bChoicesRefreshing = false;
    /// <summary>
    /// Zero-based index into the panel arrays. currentEpisode adds one to turn it into an episode
    /// number.
    /// </summary>
    private int m_nCurrentEpisode = 0;
    private int m_nMaxAvailableEpisode = 0;
    /// <summary>
    /// Set while a ServerOnline request is pending so a second one is not sent. m_bMessageRefresh
    /// marks the reply as still wanted, and ConnectionCallback clears it.
    /// </summary>
    private bool m_bLoadingChoices = false;
    private bool m_bServerError = false;
    private bool m_bMessageRefresh = false;

    public event System.Action OnExitWindow;

    private bool m_bShowMajorChoices = true;
    private bool m_bShowWorldChoices = true;
    private bool m_bShowTabs = true;

    /// <summary>
    /// At most REFRESH_COOLDOWN timestamps may sit in m_lRefreshes before refreshing is blocked.
    /// Each timestamp expires after REFRESH_TIME seconds.
    /// </summary>
    private const int REFRESH_COOLDOWN = 10;
    private const float REFRESH_TIME = 300; // 5 mins

    /// <summary>
    /// Realtime timestamps of refresh requests, sorted so index 0 is the oldest. RefreshPressed
    /// uses that entry to compute the remaining wait.
    /// </summary>
    private List<float> m_lRefreshes = new List<float>();
    private bool m_bRefreshButton = true;

    /// <summary>
    /// One-based episode number, compared with episodeNumber and sent with the analytics requests.
    /// </summary>
    private int currentEpisode
    {
        get { return m_nCurrentEpisode + 1; }
    }

    /// <summary>
    /// Subscribes to control scheme changes (OnDestroy unsubscribes) and applies the current scheme
    /// at once, so the tab visuals are right before the first open.
    /// </summary>
    public override void Awake() {
        base.Awake();

        m_blockPause = true;

        UICamera.onSchemeChange += SetControlType;
        SetControlType();

    }

    /// <summary>
    /// Registers for network state changes only when a network manager exists. Without one,
    /// connection results come from OnlineSuite in CheckConnection.
    /// </summary>
    public override void Start() {
        base.Start();

        if(T_A6E913D1.Instance.m_networkManager != null) {
            T_A6E913D1.Instance.m_networkManager.AddConnectionStateChangedDelegate(OnConnectionUpdate);
        }
    }

    public override void OnOpen() {
        base.OnOpen();

        m_bServerError = false;
        m_bServerRefreshing = false;

        // Hides the banner only when online, so an offline message stays visible on reopen.
        if(T_A6E913D1.Instance.m_networkManager != null && (T_4CC5666A.NetworkState.Online == T_A6E913D1.Instance.m_networkManager.CurrentNetworkState)) {
            ToggleMessage(false);
        }

        // Walks the episodes in order and stops at the first one not finished. Example: finished,
        // finished, in progress gives index 1. With none finished the index stays 0.
        m_nCurrentEpisode = 0;
        if(null != T_A6E913D1.Instance.m_gameDataManager.episodes) {
            for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; ++i) {
                if(EpisodePlaythroughModel.eEpisodePlayState.kFinished == T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetEpisodeStateByName(T_A6E913D1.Instance.m_gameDataManager.episodes[i].nodeName)) {
                    m_nCurrentEpisode = i;
                    m_nMaxAvailableEpisode = i;
                }
                else {
                    break;
                }
            }
        }
        // Clamps to the number of major panels so the index stays within m_majorChoices.
        m_nCurrentEpisode = Mathf.Min(m_nCurrentEpisode, m_majorChoices.Length - 1);
        m_nMaxAvailableEpisode = Mathf.Min(m_nMaxAvailableEpisode, m_majorChoices.Length - 1);

        // Tabs appear only when more than one episode can be chosen. SetControlType must run after
        // this because it reads m_bShowTabs.
        m_bShowTabs = 0 != m_nMaxAvailableEpisode;

        SetControlType();

        // Always reopens on the major view. WorldStatsPressed then switches to world stats and
        // requests them.
        m_bShowMajorChoices = true;
        Setup();
        WorldStatsPressed();
        T_745393DF.UpdateFriendsListExternal();
    }


    /// <summary>
    /// Toggles Back or Exit by game mode, rebuilds the panel for the current view and sets the
    /// episode title.
    /// </summary>
    public void Setup() {

        if(T_A6E913D1.Instance.m_gameModeManager.CurrentMode == eGameMode.kMainMenu) {
            m_options.SetVisible((int)eChoicesOptions.kBack, true, true);
            m_options.SetVisible((int)eChoicesOptions.kExit, false, true);
        }
        else {
            m_options.SetVisible((int)eChoicesOptions.kBack, false, true);
            m_options.SetVisible((int)eChoicesOptions.kExit, true, true);
        }

        if(m_bShowMajorChoices) {
            ShowMajorChoices();
        }
        else {
            ShowMinorChoices();
        }

        // Sets the title from the matching episode's name key, then drops everything up to the
        // first ':' (or, failing that, '-') plus one more character. Example: "Ep 2: Storm" has
        // ':' at 4, so the title becomes the text from index 6, "Storm". A separator at index 0 is
        // ignored.
        m_episodeTitle.text = string.Empty;
        for(int i = 0; i < T_A6E913D1.Instance.m_gameDataManager.episodes.Count; ++i) {
            if(T_A6E913D1.Instance.m_gameDataManager.episodes[i].episodeNumber == currentEpisode) {
                m_episodeTitle.textKey = T_A6E913D1.Instance.m_gameDataManager.episodes[i].nameKey;
                int titleEndIndex = m_episodeTitle.text.IndexOf(":");
                if(titleEndIndex > 0) {
                    m_episodeTitle.text = m_episodeTitle.text.Substring(titleEndIndex + 2);
                }
                else {
                    titleEndIndex = m_episodeTitle.text.IndexOf("-");
                    if(titleEndIndex > 0) {
                        m_episodeTitle.text = m_episodeTitle.text.Substring(titleEndIndex + 2);
                    }
                }
                break;
            }
        }

        // Falls back to "Episode N" when no episode matches or nothing is left after trimming.
        if(string.IsNullOrEmpty(m_episodeTitle.text)) {
            m_episodeTitle.text = "Episode " + currentEpisode;
        }

        m_refreshing.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs every frame. It decides whether refreshing is allowed from the current count, then
    /// drops timestamps older than REFRESH_TIME. With 10 entries, refresh stays blocked until the
    /// oldest is over 300 seconds old.
    /// </summary>
    public void Update() {
        if(m_lRefreshes.Count >= REFRESH_COOLDOWN) {
            m_bRefreshButton = false;
        }
        else {
            m_bRefreshButton = true;
        }
        // Iterates backwards so that RemoveAt does not skip entries.
        for(int i = m_lRefreshes.Count - 1; i >= 0; --i) {
            if((m_lRefreshes[i] + REFRESH_TIME) < Time.realtimeSinceStartup) {
                m_lRefreshes.RemoveAt(i);
            }
        }
    }

    #region Buttons
    /// <summary>
    /// ResetWindow deactivates every panel first, so only the current episode's major panel is set
    /// up afterwards. The Major button hides and the Minor button shows.
    /// </summary>
    public void ShowMajorChoices() {
        ResetWindow();
        m_bShowMajorChoices = true;
        m_options.SetVisible((int)eChoicesOptions.kMajor, false, true);
        m_options.SetVisible((int)eChoicesOptions.kMinor, true, true);
        m_majorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
    }

    public void ShowMinorChoices() {
        ResetWindow();
        m_bShowMajorChoices = false;
        m_options.SetVisible((int)eChoicesOptions.kMajor, true, true);
        m_options.SetVisible((int)eChoicesOptions.kMinor, false, true);
        m_minorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
    }

    public void ChangeEpisode(int _nEpisode) {
        m_nCurrentEpisode = _nEpisode;
        Setup();
    }

    /// <summary>
    /// Wraps from the first episode to the last available one. Stats are fetched without counting
    /// as a refresh.
    /// </summary>
    public void PreviousEpisodePressed() {
        m_nCurrentEpisode--;
        if(m_nCurrentEpisode < 0) {
            m_nCurrentEpisode = m_nMaxAvailableEpisode;
        }
        Setup();
        GetNewChoices(false);
    }

    /// <summary>
    /// Wraps forward by modulo. Example: with max 2, index 2 becomes 3 % 3 = 0.
    /// </summary>
    public void NextEpisodePressed() {
        m_nCurrentEpisode++;
        m_nCurrentEpisode = m_nCurrentEpisode % (m_nMaxAvailableEpisode + 1);
        Setup();
        GetNewChoices(false);
    }

    public void MajorChoicesPressed() {
        ShowMajorChoices();
    }

    public void MinorChoicesPressed() {
        ShowMinorChoices();
    }

    public void BackPressed() {
        Back();
    }

    /// <summary>
    /// Raises OnExitWindow. _Close clears its subscribers.
    /// </summary>
    public void ExitPressed() {
        if(OnExitWindow != null) {
            OnExitWindow();
        }
    }

    /// <summary>
    /// Unlike WorldStatsPressed, it does not call ShowStats now. The panels update when
    /// OnFriendChoicesLoaded receives friend data.
    /// </summary>
    public void FriendsStatsPressed() {
        m_worldIcon.gameObject.SetActive(false);
        m_friendsIcon.gameObject.SetActive(true);
        m_options.SetVisible((int)eChoicesOptions.kWorld, true, true);
        m_options.SetVisible((int)eChoicesOptions.kFriends, false, true);
        m_bShowWorldChoices = false;
        GetNewChoices(false);
    }

    public void WorldStatsPressed() {
        m_worldIcon.gameObject.SetActive(true);
        m_friendsIcon.gameObject.SetActive(false);
        m_options.SetVisible((int)eChoicesOptions.kWorld, false, true);
        m_options.SetVisible((int)eChoicesOptions.kFriends, true, true);
        m_bShowWorldChoices = true;
        if(m_bShowMajorChoices) {
            m_majorChoices[m_nCurrentEpisode].ShowStats(m_bShowWorldChoices);
        }
        else {
            m_minorChoices[m_nCurrentEpisode].ShowStats(m_bShowWorldChoices);
        }
        GetNewChoices(false);
    }

    /// <summary>
    /// When blocked, the popup shows the seconds until the oldest timestamp expires. Example:
    /// oldest at 100, now 250 gives 300 - 150 = 150. An accepted press records a timestamp here and
    /// another in GetNewChoices(true).
    /// </summary>
    public void RefreshPressed() {
        if(!m_bRefreshButton) {
            float time = REFRESH_TIME;
            if(m_lRefreshes.Count > 0) {
                time = (int)(REFRESH_TIME - (Time.realtimeSinceStartup - m_lRefreshes[0]));
            }
            T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("GLOBAL_CODE_TOOMANYREFRESHREQUESTS").Replace("[TimeRemaining]", time.ToString()), T_A7F32A9D.Get("GLOBAL_CODE_OKAY"), () => { }, eGameInput.kMenuSelect);
        }
        else {
            m_lRefreshes.Add(Time.realtimeSinceStartup);
            m_lRefreshes.Sort();
            CheckConnection(false);
            GetNewChoices(true);
            ResetPercentages();
        }
    }

    #endregion

    /// <summary>
    /// With a network manager, being online triggers a server ping and any other state reports
    /// failure at once. Without one, the result is whether OnlineSuite is initialized.
    /// </summary>
    public void CheckConnection(bool _loading) {
        m_bServerRefreshing = true;
        if(_loading) {
            m_refreshing.gameObject.SetActive(true);
        }
        if(T_A6E913D1.Instance.m_networkManager != null) {
            if(T_4CC5666A.NetworkState.Online == T_A6E913D1.Instance.m_networkManager.CurrentNetworkState) {
                SendServerOnline();
            }
            else {
                ConnectionCallback(false);
            }
        }
        else {
            ConnectionCallback(OnlineSuite.Instance.IsInitialized());
        }
    }

    /// <summary>
    /// Synchronous check: success needs an initialized OnlineSuite and a valid user.
    /// </summary>
    public void CheckLoggedIn(bool loading) {
        m_bServerRefreshing = true;
        if(loading) {
            m_refreshing.gameObject.SetActive(true);
        }
        LoggedInCallback(OnlineSuite.Instance.IsInitialized() && T_745393DF.HasValidUser());
    }

    /// <summary>
    /// Called by the network manager whenever the connection state changes.
    /// </summary>
    private void OnConnectionUpdate(T_4CC5666A.NetworkState _nNewState) {
        if(T_4CC5666A.NetworkState.Online == _nNewState) {
            SendServerOnline();
        }
        else {
            ConnectionCallback(false);
        }
    }

    /// <summary>
    /// Returns early while a request is pending, so overlapping checks share one reply.
    /// </summary>
    private void SendServerOnline() {
        if(m_bLoadingChoices) {
            return;
        }
        m_bMessageRefresh = true;
        m_bLoadingChoices = true;
        OLSManager.ServerOnline(OnServerOnlineComplete);
    }

    /// <summary>
    /// Clears the pending flag before anything else so later checks can send again. A reply that
    /// arrives after ConnectionCallback has cleared m_bMessageRefresh is ignored.
    /// </summary>
    private void OnServerOnlineComplete(ResponseContext _context) {
        m_bLoadingChoices = false;
        if(!m_bMessageRefresh) {
            return;
        }
        bool check = OLSManager.ProcessServerOnlineResponse(_context);
        if(!check) {
            // A failed server-online response uses the servers-disconnected text instead of the
            // network one.
            ConnectionCallback(false, true);
        }
        else {
            ConnectionCallback(true);
        }
    }

    /// <summary>
    /// Clears both flags before the window-open check, so a reply for a closed window still resets
    /// state. On failure it shows a popup, loads the banner text and sets m_bServerError. On
    /// success it rebuilds only if the refreshing indicator or the banner label is active.
    /// </summary>
    public void ConnectionCallback(bool _check, bool _bServerOfflineAlert = false) {
        m_bMessageRefresh = false;
        m_bServerRefreshing = false;

        if(!T_E7B3064D.Singleton.IsWindowOpen(this)) {
            return;
        }
        if(!_check) {
            string error = T_A7F32A9D.Get("CHOICES_CODE_DISCONNECTED").Replace("[Network]", T_408CFC35.GetNetworkString());
            if(_bServerOfflineAlert) {
                error = T_A7F32A9D.Get("GLOBAL_CODE_SE_SERVERS_DISCONNECTED");
            }
            T_7240AD8F.Singleton.EnablePopup(string.Empty, error, T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), null, eGameInput.kMenuSelect);
            m_bServerError = true;
            m_scrollingLabel.text = error;
            ToggleMessage(true);
        }
        else if(m_refreshing.gameObject.activeInHierarchy || m_scrollingLabel.gameObject.activeInHierarchy) {
            ToggleMessage(false);
            Setup();
        }
    }

    /// <summary>
    /// Empty banner text hides the panel even when _show is true.
    /// </summary>
    private void ToggleMessage(bool _show) {
        if(_show && !string.IsNullOrEmpty(m_scrollingLabel.text)) {
            m_scrollingPanel.gameObject.SetActive(true);
            // The label travels left by the panel width, the label width and a 50 margin so it
            // fully leaves view. Example: from.x 200, panel 400, label 600 gives to.x = -850 and a
            // duration of 8 seconds.
            m_scrollingTween.to.x = m_scrollingTween.from.x - m_scrollingPanel.width - m_scrollingLabel.width - 50.0f;
            m_scrollingTween.duration = (m_scrollingLabel.width + m_scrollingPanel.width) * m_fRollOverSpeed;
            m_scrollingTweenReset.ResetTween(true);
        }
        else {
            m_scrollingPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Replays the banner after each pass while the network is offline, and hides it otherwise.
    /// </summary>
    public void OnScrollMessageFinished() {
        if(T_A6E913D1.Instance.m_networkManager != null) {
            ToggleMessage(T_A6E913D1.Instance.m_networkManager.CurrentNetworkState == T_4CC5666A.NetworkState.Offline);
        }
        else {
            ToggleMessage(false);
        }
    }

    /// <summary>
    /// Shows the not-logged-in popup only when there is no valid user and no popup is already open.
    /// On success it rebuilds only while the refreshing indicator is active.
    /// </summary>
    public void LoggedInCallback(bool _check) {
        m_bServerRefreshing = false;
        if(!_check) {
            if(!T_745393DF.HasValidUser() && !T_7240AD8F.Singleton.PopupEnabled()) {
                T_7240AD8F.Singleton.EnablePopup(string.Empty, T_A7F32A9D.Get("CHOICES_CODE_NOTLOGGEDIN").Replace("[Network]", T_408CFC35.GetNetworkString()), T_A7F32A9D.Get("GLOBAL_CODE_CONTINUE"), null, eGameInput.kMenuSelect);
            }
            m_bServerError = true;
        }
        else if(m_refreshing.gameObject.activeInHierarchy) {
            Setup();
        }
    }

    #region Overridden Functions


    /// <summary>
    /// Controller hides the PC arrow sprites, and Mouse shows them with the tabs. Any other scheme
    /// only runs the tab visibility lines below the switch.
    /// </summary>
    public void SetControlType() {
        switch(T_408CFC35.CurrentScheme) {
            case UICamera.ControlScheme.Controller:
                m_tabLeftButton.SetControlType();
                m_pcLeft.gameObject.SetActive(false);
                m_tabRightButton.SetControlType();
                m_pcRight.gameObject.SetActive(false);
                break;
            case UICamera.ControlScheme.Mouse:
                m_tabLeftButton.SetControlType();
                m_pcLeft.gameObject.SetActive(m_bShowTabs);
                m_tabRightButton.SetControlType();
                m_pcRight.gameObject.SetActive(m_bShowTabs);
                break;
        }

        m_tabLeftButton.gameObject.SetActive(m_bShowTabs);
        m_tabRightButton.gameObject.SetActive(m_bShowTabs);
    }



    /// <summary>
    /// Passes the window's input state to both tab buttons and the options bar.
    /// </summary>
    public override void UpdateAcceptingInput() {
        base.UpdateAcceptingInput();
        m_tabLeftButton.AcceptingInput = m_acceptingInput;
        m_tabRightButton.AcceptingInput = m_acceptingInput;
        m_options.UpdateAcceptingInput(m_acceptingInput);
    }

    #endregion
    #region Custom Code
    /// <summary>
    /// Deactivates every panel of both kinds. ShowMajorChoices and ShowMinorChoices rely on this
    /// before setting up the current panel.
    /// </summary>
    public override void ResetWindow() {
        base.ResetWindow();
        for(int i = 0; i < m_majorChoices.Length; ++i) {
            m_majorChoices[i].gameObject.SetActive(false);
        }
        for(int i = 0; i < m_minorChoices.Length; ++i) {
            m_minorChoices[i].gameObject.SetActive(false);
        }
    }
    #endregion

    public override void _Close() {
        base._Close();

        // Drops every exit subscriber, so handlers added before a close are not called after it.
        OnExitWindow = null;
    }

    /// <summary>
    /// Blocked loading requests return early. The source follows m_bShowWorldChoices, and the
    /// episode is sent one-based.
    /// </summary>
    private void GetNewChoices(bool _loading) {
        if(_loading && !m_bRefreshButton) {
            return;
        }
        if(_loading) {
            m_lRefreshes.Add(Time.realtimeSinceStartup);
            m_lRefreshes.Sort();
        }
        if(m_bShowWorldChoices) {
            AnalyticsOnlineSuite.GetWorldChoices(OnGetWorldChoices, currentEpisode);
        }
        else {
            AnalyticsOnlineSuite.GetFriendChoices(OnGetFriendChoices, currentEpisode);
        }
    }

    /// <summary>
    /// Expects a JSON object whose "d" object holds a "results" array. Casting or lookup errors are
    /// caught, logged and treated as a failure.
    /// </summary>
    private void OnGetFriendChoices(ResponseContext _context) {
        if(_context != null && _context.Body != null) {
            Hashtable data = null;
            Hashtable response = null;
            ArrayList results = null;
            try {
                string jsonResponse = _context.Body.ToString();
                object jsonValue = T_30B8C6F6.jsonDecode(jsonResponse);
                data = (Hashtable)jsonValue;
                response = (Hashtable)data["d"];
                results = (ArrayList)response["results"];
                OnFriendChoicesLoaded(results);
                if(m_bChoicesRefreshing) {
                    m_bChoicesRefreshing = false;
                    m_nTriesLeft = 3;
                }
            }
            catch(Exception e) {
                _1A25B0A83.T_EF48DC26.ErrorMsg("Handled exception in OnGetFriendChoices: " + e.ToString());
                _1A25B0A83.T_EF48DC26.ErrorMsg(e.Message);
                _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
                m_bChoicesRefreshing = true;
            }
        }
        else {
            m_bChoicesRefreshing = true;
        }

        // A failure retries while the shared budget lasts. Example: from 3, three failed retries
        // take it to 0, and the next failure resets it to 3 and gives up.
        if(m_bChoicesRefreshing && m_nTriesLeft > 0) {
            _1A25B0A83.T_EF48DC26.ErrorMsg("Friend Choices: Recieved null context, retrying: " + m_nTriesLeft + " attempts left.");
            if(OSuite.AuthenticationManager.Instance.PlayerAccount != null) {
                _1A25B0A83.T_EF48DC26.ErrorMsg("PlayerAccount.IsSignedIn() == " + OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn());
            }
            AnalyticsOnlineSuite.GetFriendChoices(OnGetFriendChoices, currentEpisode);
            m_nTriesLeft -= 1;
        }
        else {
            // we assume that they are unable to fetch the results. clear out refreshing.
            m_nTriesLeft = 3;
            m_bChoicesRefreshing = false;
        }
    }


    /// <summary>
    /// Each item's s_factID and f_rate are turned into strings and written to both panels, so
    /// switching between major and minor needs no new fetch. The visible panel is then rebuilt and
    /// its percentages shown.
    /// </summary>
    public void OnFriendChoicesLoaded(ArrayList _results) {
        string factID, percent;
        // A missing key makes ToString throw. When this runs from OnGetFriendChoices, the catch
        // there handles it.
        foreach(Hashtable item in _results) {
            factID = item["s_factID"].ToString();
            percent = item["f_rate"].ToString();
            _1A25B0A83.T_EF48DC26.Msg(factID + ": " + percent);

            if(!string.IsNullOrEmpty(factID) && !string.IsNullOrEmpty(percent)) {
                m_majorChoices[m_nCurrentEpisode].SetFriendPercent(factID, percent);
                m_minorChoices[m_nCurrentEpisode].SetFriendPercent(factID, percent);
            }
        }

        if(m_bShowMajorChoices) {
            m_majorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
        }
        else {
            m_minorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
        }

        ShowPercentages();
    }

    /// <summary>
    /// Same parsing and retry flow as OnGetFriendChoices, but for world stats.
    /// </summary>
    private void OnGetWorldChoices(ResponseContext _context) {
        if(_context != null && _context.Body != null) {
            Hashtable data = null;
            Hashtable response = null;
            ArrayList results = null;
            try {
                string jsonResponse = _context.Body.ToString();
                object jsonValue = T_30B8C6F6.jsonDecode(jsonResponse);
                data = (Hashtable)jsonValue;
                response = (Hashtable)data["d"];
                results = (ArrayList)response["results"];
                OnWorldChoicesLoaded(results);
                if(m_bChoicesRefreshing) {
                    m_bChoicesRefreshing = false;
                    m_nTriesLeft = 3;
                }
            }
            catch(Exception e) {
                _1A25B0A83.T_EF48DC26.ErrorMsg("Handled exception in OnGetWorldChoices: " + e.ToString());
                _1A25B0A83.T_EF48DC26.ErrorMsg(e.Message);
                _1A25B0A83.T_EF48DC26.ErrorMsg(e.StackTrace);
                m_bChoicesRefreshing = true;
            }
        }
        else {
            m_bChoicesRefreshing = true;
        }

        if(m_bChoicesRefreshing && m_nTriesLeft > 0) {
            _1A25B0A83.T_EF48DC26.ErrorMsg("World Choices: Recieved null context, retrying: " + m_nTriesLeft + " attempts left");
            if(OSuite.AuthenticationManager.Instance.PlayerAccount != null) {
                _1A25B0A83.T_EF48DC26.ErrorMsg("PlayerAccount.IsSignedIn() == " + OSuite.AuthenticationManager.Instance.PlayerAccount.IsSignedIn());
            }
            AnalyticsOnlineSuite.GetWorldChoices(OnGetWorldChoices, currentEpisode);
            m_nTriesLeft -= 1;
        }
        else {
            // we assume that they are unable to fetch the results. clear out refreshing.
            m_nTriesLeft = 3;
            m_bChoicesRefreshing = false;
        }
    }

    /// <summary>
    /// World counterpart of OnFriendChoicesLoaded. It writes world percentages and logs nothing per
    /// item.
    /// </summary>
    private void OnWorldChoicesLoaded(ArrayList _results) {
        string factID, percent;
        foreach(Hashtable item in _results) {
            factID = item["s_factID"].ToString();
            percent = item["f_rate"].ToString();
            if(!string.IsNullOrEmpty(factID) && !string.IsNullOrEmpty(percent)) {
                m_majorChoices[m_nCurrentEpisode].SetWorldPercent(factID, percent);
                m_minorChoices[m_nCurrentEpisode].SetWorldPercent(factID, percent);
            }
        }

        if(m_bShowMajorChoices) {
            m_majorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
        }
        else {
            m_minorChoices[m_nCurrentEpisode].Setup(m_bShowWorldChoices);
        }

        ShowPercentages();
    }

    /// <summary>
    /// Checks the length before indexing, so an episode index beyond either array is skipped.
    /// </summary>
    private void ResetPercentages() {
        if(m_majorChoices.Length > m_nCurrentEpisode) {
            m_majorChoices[m_nCurrentEpisode].HidePercent();
        }

        if(m_minorChoices.Length > m_nCurrentEpisode) {
            m_minorChoices[m_nCurrentEpisode].HidePercent();
        }
    }

    private void ShowPercentages() {
        if(m_majorChoices.Length > m_nCurrentEpisode) {
            m_majorChoices[m_nCurrentEpisode].ShowPercent();
        }

        if(m_minorChoices.Length > m_nCurrentEpisode) {
            m_minorChoices[m_nCurrentEpisode].ShowPercent();
        }
    }

    /// <summary>
    /// Unsubscribes the handler added in Awake so a destroyed window does not receive scheme
    /// changes.
    /// </summary>
    void OnDestroy() {
        UICamera.onSchemeChange -= SetControlType;
    }

}
