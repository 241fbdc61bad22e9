/*
 * Runs a tabbed journal window in which index 4 of m_tabs is handled as the SMS tab. Opening it
 * pauses the game, starts pause music and pauses any major-choice voice, and closing reverses
 * those steps and sends analytics. Tabs change from shoulder inputs in Update, from the click
 * handlers, or from SetCurrentTab before the window opens. Each of these paths deactivates the old
 * entry in m_tabs before activating or opening the new one. Select, back and horizontal steps are
 * passed to the current tab only when its selection or specific view allows them.
 */
using UnityEngine;
using UnityStandardAssets;


public class T_7F8868E : T_7D0B406F
{
    /// <summary>
    /// Indexed by tab number. Tab 0 receives non-bio pages, tab 1 receives bio pages, and tab 4 is
    /// cast to T_6BD5080F in SetSMSContact.
    /// </summary>
    public T_87122939[] m_tabs;
    
    public MenuButtonBar m_options;

    public UISprite m_tabLeftSprite;
    public UISprite m_tabRightSprite;

    /// <summary>
    /// Index into m_tabs. OnOpen does not reset it, so the journal reopens on the last tab used
    /// unless SetCurrentTab changed it.
    /// </summary>
    private int m_currentTab;
    /// <summary>
    /// One-shot flag that OnOpen reads and clears. When it is set, the open sounds are skipped and
    /// SMS time counts from the moment the window opens.
    /// </summary>
    public bool m_forceToSMS;

    /// <summary>
    /// Seconds that horizontal input must be held before it repeats a step; see Update.
    /// </summary>
    private const float m_holdDelay = 0.5f;
    /// <summary>
    /// Game-state flag that makes the SMS tab inaccessible on the next OnOpen while it is set.
    /// </summary>
    public const string c_smsDisabledVariable = "sms_disabled";
    public static CriAudioManager.CriPlayParams s_openParams;
    public static CriAudioManager.CriPlayParams s_pageParams;
    public static CriAudioManager.CriPlayParams s_closeParams;
    public static CriAudioManager.CriPlayParams s_smsOpenParams;
    public static CriAudioManager.CriPlayParams s_smsCloseParams;
    public static CriAudioManager.CriPlayParams s_journalMusic;
    public static CriAudioManager.CriPlayParams s_TypingParams;
    public static CriAudioManager.CriPlayParams s_SendPerams;
    public static CriAudioManager.CriPlayParams s_RecievedPerams;
    /// <summary>
    /// Token and id of the pause music, started in OnOpen and stopped in _Close.
    /// </summary>
    public static CriAudioManager.PlayToken s_journalMusicToken;
    public static uint s_journalMusicTokenID;

    /// <summary>
    /// Analytics state. OnOpen resets it, Update accumulates the times in unscaled seconds, and
    /// _Close reports it.
    /// </summary>
    private bool m_smsVisited;
    private int m_tabChanges;
    private float m_openTime;
    private float m_smsTime;

    private T_3A129DE7 m_holdTimer = new T_3A129DE7();

    public T_7F8868E()
        : base()
    {
    }

    public override void Awake()
    {
        base.Awake();

        // Removed again in OnDestroy. Otherwise the static event would keep a reference to this
        // window after it is destroyed.
        UICamera.onSchemeChange += SetControlType;

        m_holdTimer.Init(m_holdDelay);

        for(int i = 0; i < m_tabs.Length; ++i)
        {
            m_tabs[i].Init();
        }

        // These are statics, so every Awake rebuilds the shared parameters. They exist only once
        // some journal instance has woken.
        s_openParams = new CriAudioManager.CriPlayParams("UI_Diary_Open", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_closeParams = new CriAudioManager.CriPlayParams("UI_Diary_Close", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_pageParams = new CriAudioManager.CriPlayParams("UI_Page", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_smsOpenParams = new CriAudioManager.CriPlayParams("SMS_Open", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_smsCloseParams = new CriAudioManager.CriPlayParams("SMS_Close", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_TypingParams = new CriAudioManager.CriPlayParams("SMS_Write", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_SendPerams = new CriAudioManager.CriPlayParams("SMS_Send", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_RecievedPerams = new CriAudioManager.CriPlayParams("SMS_Receive", "Global", null, CriAudioManager.ePriorityLevel.Low, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
        s_journalMusic = new CriAudioManager.CriPlayParams("PauseMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
    }

    public override void OnOpen()
    {
        // Starts at 1 so the tab shown on opening counts as a change. NextTab and the click
        // handlers add to it from there.
        m_tabChanges = 1;
        T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, true);
        // The returned id is stored so _Close can stop the same voice.
        if (CriAudioManager.Singleton) s_journalMusicTokenID = CriAudioManager.Singleton.PlaySound(s_journalMusic, ref s_journalMusicToken, s_journalMusicTokenID, 0L, 0.3f, false);
        CriAudioManager.PlayToken token = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoicetoken;
        uint tokenId = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID;
        // Holds a playing major-choice voice while the journal is open. _Close unpauses it with
        // the same token and id.
        if (token != null && token.GetVoice(tokenId) != null) token.GetVoice(tokenId).Pause(tokenId);
        // Accessibility is not recomputed while the SMS tab is current, so opening on that tab is
        // never blocked by the flag.
        if(m_currentTab != 4)
        {
            m_tabs[4].m_accessible = !T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(c_smsDisabledVariable);
        }
        // Resets every tab and refreshes the prompt sprites before the current tab is opened.
        ResetWindow();
        m_tabs[m_currentTab].OpenToTab();
        m_holdTimer.Reset();
        m_smsTime = 0f;
        m_openTime = 0f;
        // SMS time only accumulates while m_smsVisited is true. Opening on tab 4 therefore counts
        // SMS time from zero.
        m_smsVisited = m_currentTab == 4;

        // When m_forceToSMS is set, no open sound plays and the flag is consumed, so the next open
        // behaves normally.
        if (!m_forceToSMS)
        {
            if (m_currentTab == 4)
            {
                CriAudioManager.Singleton.Play(s_smsOpenParams, 0L, -1f, false);
                T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kSMS);
            }
            else
            {
                CriAudioManager.Singleton.Play(s_openParams, 0L, -1f, false);
            }
        }
        else
        {
            m_forceToSMS = false;
            m_smsVisited = true;
        }
        // Unread markers are refreshed on every tab, not only the current one.
        for (int i = 0; i < m_tabs.Length; ++i)
        {
            m_tabs[i].UpdateUnread();
        }
    }

    /// <summary>
    /// Only deactivates the current tab and records the new index. Nothing is activated here;
    /// OnOpen's OpenToTab later opens whichever index this leaves.
    /// </summary>
    public void SetCurrentTab(eJournalTab tab)
    {
        m_tabs[m_currentTab].DeactivateTab();
        m_currentTab = (int)tab;
    }

    public void ActivateTab(eJournalTab tab)
    {
        ActivateTabIndex((int)tab);
    }

    /// <summary>
    /// The old tab is deactivated before the new one is activated. If tab equals the current index,
    /// that same tab is deactivated and then reactivated.
    /// </summary>
    private void ActivateTabIndex( int tab)
    {
        m_tabs[m_currentTab].DeactivateTab();
        m_currentTab = tab;
        m_tabs[m_currentTab].ActivateTab();
    }

    public void Update()
    {
        // Tab switching, select, exit and navigation all wait for AcceptingInput, while the timers
        // at the end of Update run regardless.
        if(AcceptingInput)
        {
            if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuTabLeft, true, true, true) == eInputState.kDown)
            {
                PreviousTab();
            }

            if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuTabRight, true, true, true) == eInputState.kDown)
            {
                NextTab();
            }

            if(T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kMenuSelect, true, false, true) == eInputState.kDown)
            {
                SelectPressed();
            }

            if ((T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenJournal, true, true, true) == eInputState.kDown))
            {
                ExitPressed();
            }


            // Hold-to-repeat works as follows. The first frame of a push steps at once and
            // restarts the 0.5 s timer, and while the push is held a further step fires each time
            // the timer elapses. Releasing the axis before then resets the timer, so the next push
            // steps immediately. For example, holding right for 1.2 s steps at about 0, 0.5 and
            // 1.0 s.
            float axis = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMenuNavigateX);
            m_holdTimer.Update(Time.deltaTime);
            if(!m_holdTimer.Running || m_holdTimer.IsElapsed)
            {
                if(axis < 0f)
                {
                    m_holdTimer.Restart();
                    PreviousPressed();
                }
                else if(axis > 0f)
                {
                    m_holdTimer.Restart();
                    NextPressed();
                }
            }
            else if(axis == 0f)
            {
                m_holdTimer.Reset();
            }
        }
        // Uses unscaled time, so the totals do not follow Time.timeScale. Both keep counting while
        // input is blocked.
        m_openTime += Time.unscaledDeltaTime;
        if (m_smsVisited)
        {
            m_smsTime += Time.unscaledDeltaTime;
        }
    }

    public void SelectPressed()
    {
        // Select is ignored while the tab's m_selection view is active. Otherwise the tab's
        // specific view handles it.
        if(m_tabs[m_currentTab].m_selection.gameObject.activeInHierarchy){return;}
        m_tabs[m_currentTab].SelectInSpecific();
    }

    public void BackPressed()
    {
        // From the selection view, back leaves the journal. From the specific view, the tab
        // handles back itself.
        if(m_tabs[m_currentTab].m_selection.gameObject.activeInHierarchy)
        {
            Back();
        }
        else
        {
            m_tabs[m_currentTab].BackInSpecific();
        }
    }

    public void PreviousPressed()
    {
        // Horizontal steps reach the tab only while its specific view is active; NextPressed
        // follows the same rule.
        if (m_tabs[m_currentTab].m_specific.gameObject.activeInHierarchy)
        {
            m_tabs[m_currentTab].LeftInSpecific();
        }
    }

    public void NextPressed()
    {
        if (m_tabs[m_currentTab].m_specific.gameObject.activeInHierarchy)
        {
            m_tabs[m_currentTab].RightInSpecific();
        }
    }

    public void ExitPressed()
    {
        // The current tab is told to exit before the window's own Back runs.
        m_tabs[m_currentTab].ExitTab();

        Back();
    }

    public void PreviousTab()
    {
        // Steps backwards, wrapping from below 0 to index 4, and skips tabs whose m_accessible is
        // false. The loop ends if it comes back to previousTab. For example, from 0 with tab 4
        // inaccessible, the index goes to 4, skips it, and lands on 3.
        int previousTab = m_currentTab;
        do
        {
            --m_currentTab;
            if (m_currentTab < 0)
            {
                m_currentTab = 4;
            }
        }
        while (!m_tabs[m_currentTab].m_accessible && m_currentTab != previousTab);

        // If the tab did not change, nothing is deactivated or activated and no sound plays.
        if(m_currentTab == previousTab){return;}
        m_tabs[previousTab].DeactivateTab();
        m_tabs[m_currentTab].ActivateTab();
        // Landing on 4 switches to SMS sounds. Landing on 3 plays the SMS close cue and restores
        // menu sounds, as when stepping back out of 4.
        if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsOpenParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kSMS);
        }
        else if (m_currentTab == 3)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
    }

    public void NextTab()
    {
        // Steps forward modulo m_tabs.Length, with the same skip and stop rules as PreviousTab.
        // For example, with five tabs the index goes from 4 to 5 % 5 = 0.
        int previousTab = m_currentTab;
        do
        {
            ++m_currentTab;
            m_currentTab %= m_tabs.Length;
        }
        while (!m_tabs[m_currentTab].m_accessible && m_currentTab != previousTab);

        if(m_currentTab == previousTab){return;}
        m_tabChanges++;
        m_tabs[previousTab].DeactivateTab();
        m_tabs[m_currentTab].ActivateTab();
        // Going forward, index 0 is reached only by wrapping past the end, so it plays the SMS
        // close cue and restores menu sounds.
        if (m_currentTab == 0)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsOpenParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kSMS);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
    }

    /// <summary>
    /// Each click handler counts a change and picks the cue by whether tab 4 is being left. It does
    /// this even when the clicked tab is already the current one.
    /// </summary>
    public void DiaryTabClicked()
    {
        m_tabChanges++;
        if(m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
        m_tabs[m_currentTab].DeactivateTab();
        m_currentTab = 0;
        // Tab 0 is opened with OpenToTab, the same call OnOpen uses, rather than ActivateTab.
        m_tabs[m_currentTab].OpenToTab();
    }

    public void PeopleTabClicked()
    {
        m_tabChanges++;
        if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
        ActivateTab(eJournalTab.kPeople);
    }

    public void GraffitiTabClicked()
    {
        m_tabChanges++;
        if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
        ActivateTab(eJournalTab.kGraffiti);
    }

    public void LocationTabClicked()
    {
        m_tabChanges++;
        if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
            T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_pageParams, 0L, -1f, false);
        }
        ActivateTab(eJournalTab.kLocations);
    }

    public void SMSTabClicked()
    {
        m_tabChanges++;
        // Together with OnOpen, this sets m_smsVisited, which starts SMS time counting in Update.
        m_smsVisited = true;
        CriAudioManager.Singleton.Play(s_smsOpenParams, 0L, -1f, false);
        T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kSMS);
        ActivateTab(eJournalTab.kSMS);
    }

    public void AddPage(T_32AFC3D1 page)
    {
        // Null pages are ignored. Bio pages go to tab 1 and all others to tab 0.
        if(page == null)
        {
            return;
        }
        if (page.m_bioPage)
        {
            m_tabs[1].AddPage(page);
        }
        else
        {
            m_tabs[0].AddPage(page);
        }
    }

    public string SetSMSContact(string contact)
    {
        // Tab 4 is cast to T_6BD5080F, and its result is returned unchanged.
        return ((T_6BD5080F)m_tabs[4]).SetSMSContact(contact);
    }

    public void ShowOptions(bool showOption0, bool showOption1, bool showSelect, bool showOption4 = true, string selectTextKey = "Global_UI_Select", bool hideSelectOnPC = true)
    {
        // Option slots 0, 1, 2 and 4 are set here, and slot 3 keeps whatever visibility it had.
        // The select slot also gets its hide-on-PC flag and label key.
        m_options.SetVisible(0, showOption0, true);
        m_options.SetVisible(1, showOption1, true);
        m_options.m_buttons[2].m_hideOnPC = hideSelectOnPC;
        m_options.SetVisible(2, showSelect, true);
        m_options.m_buttons[2].m_label.textKey = selectTextKey;
        m_options.SetVisible(4, showOption4, true);
    }

    public void TextTriggered(_15C6DD6D9.T_311FD922 source, string id, string text, eJournalTab tab)
    {
        // Text is dropped unless the target tab is the one currently shown.
        if(m_currentTab == (int)tab)
        {
            m_tabs[m_currentTab].TextTriggered(source, id, text);
        }
    }

    public override void ResetWindow()
    {
        for(int i = 0; i < m_tabs.Length; ++i)
        {
            m_tabs[i].ResetTab();
        }
        SetControlType();
    }

    public void SetControlType()
    {
        // Mouse hides the tab prompt sprites and Controller assigns them from the tab bindings.
        // Any other scheme leaves them as they are. Each tab then updates its own prompts.
        switch (T_408CFC35.CurrentScheme)
        {
            case UICamera.ControlScheme.Mouse:
                m_tabLeftSprite.gameObject.SetActive(false);
                m_tabRightSprite.gameObject.SetActive(false);
                break;

            case UICamera.ControlScheme.Controller:
                T_408CFC35.SetSprite(m_tabLeftSprite, eGameInput.kMenuTabLeft, false);
                T_408CFC35.SetSprite(m_tabRightSprite, eGameInput.kMenuTabRight, false);
                break;
        }

        for (int i = 0; i < m_tabs.Length; ++i)
        {
            m_tabs[i].UpdateControlType();
        }
    }

    public override void UpdateAcceptingInput()
    {
        base.UpdateAcceptingInput();

        // The index is range-checked before m_tabs is read.
        if (m_currentTab >= 0 && m_currentTab <= 4)
            m_tabs[m_currentTab].UpdateAcceptingInput(AcceptingInput);

        m_options.UpdateAcceptingInput(AcceptingInput);
    }

    public override void _Close()
    {
        base._Close();
        T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kJournal, false);
        // Stops the pause music from OnOpen with its stored token and id, but only if that voice
        // still exists.
        if (s_journalMusicToken != null && s_journalMusicToken.GetVoice(s_journalMusicTokenID) != null) s_journalMusicToken.GetVoice(s_journalMusicTokenID).Stop(s_journalMusicTokenID, 0.3f);
        CriAudioManager.PlayToken token = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoicetoken;
        uint tokenId = UnityStandardAssets._1CC59503E.T_9DE30DF7.s_MajorChoiceTokenID;
        // Resumes the major-choice voice that OnOpen paused.
        if (token != null && token.GetVoice(tokenId) != null) token.GetVoice(tokenId).Unpause(tokenId);
        // A session that visited SMS logs once with the SMS time. Every close then logs once more
        // with false and the total open time. Both calls pass the same tab-change count, and the
        // int cast truncates, so 12.9 s becomes 12.
        if (m_smsVisited)
        {
            AnalyticsOnlineSuite.LogSMS(m_smsVisited, m_tabChanges, (int)m_smsTime);
        }
        AnalyticsOnlineSuite.LogSMS(false, m_tabChanges, (int)m_openTime);
        T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
        // The close cue depends on which tab is shown at the moment of closing.
        if (m_currentTab == 4)
        {
            CriAudioManager.Singleton.Play(s_smsCloseParams, 0L, -1f, false);
        }
        else
        {
            CriAudioManager.Singleton.Play(s_closeParams, 0L, -1f, false);
        }
    }

    private void OnDestroy()
    {
        UICamera.onSchemeChange -= SetControlType;
    }
}
