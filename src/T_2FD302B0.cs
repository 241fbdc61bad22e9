/*
 * Drives a journal map window that pauses the game and its sounds, plays pause music and lays out
 * a fixed set of map locations along a path. On the first open it shows every path and sets a seen
 * flag. On later opens it maps the scene location to a map location, marks it current, plays an
 * unlock animation when progress passes the stored value, and offers a posters option if any
 * location has posters. From there the view goes from location selection to a poster list to a
 * poster read view, and Back undoes one level per call. `m_selectingLocation`, whether the poster
 * object is active and `m_posterLocationCount` decide which options `SetOptions` shows.
 */
using System.Collections.Generic;
using UnityEngine;
public class T_2FD302B0 : T_7D0B406F
{
    public enum eFarewellLocation
    {
        kSecretLair,
        kScaryCave,
        kTreasureIsland,
        kPriceCastle
    }
    public enum eMapOptions
    {
        kPrevious,
        kNext,
        kSelect,
        kRead,
        kPosters,
        kBack,
        kPosterBack,
        kExit
    }
    public T_51AF6A60 m_buttons;
    public T_E7B3AC18[] m_locations;
    public T_724A327F m_posters;
    public MenuButtonBar m_options;
    public T_EEF48696 m_photos;
    /// <summary>
    /// Gates repeated horizontal moves in the poster view. `Awake` sets it to 0.5 seconds.
    /// </summary>
    private T_3A129DE7 m_navigateTimer = new T_3A129DE7();
    private bool m_selectingLocation;
    private T_2FD302B0.eFarewellLocation m_highlightedLocation;
    private T_2FD302B0.eFarewellLocation m_currentLocation;
    /// <summary>
    /// Counts locations, not posters: a location adds one when it has at least one poster to show.
    /// It is set in `OnOpen` and read again in `Back` to restore the posters option.
    /// </summary>
    private int m_posterLocationCount;
    private const float kNavigateRepeatDelay = 0.5f;
    private CriAudioManager.PlayToken m_musicPlayback;
    private uint m_musicId;
    private const string kSeenMapFlag = "Journal_SeenMap";
    private const string kLastMapLocationKey = "Journal_LastMapLoc";
    /// <summary>
    /// Graffiti variable names, lowercased once in `Awake` so `OnVariableChange` can match names
    /// without regard to case.
    /// </summary>
    private List<string> m_graffitiVariables = new List<string>();

    public T_2FD302B0()
    {
    }

    public override void Awake()
    {
        base.Awake();
        this.m_navigateTimer.Init(0.5f);
        this.m_posters.Init();
        this.ResetWindow();
        UICamera.onSchemeChange += new UICamera.OnSchemeChange(this.SetControlType);
        this.SetControlType();
        // The button bar is switched on and off as views change. With reset-on-enable off,
        // `PostersPressed` resets it with an explicit call, and `Back` keeps the selected button
        // when returning from the poster list.
        this.m_buttons.m_resetOnEnable = false;
        // Subscribed here and removed in `OnDestroy`, so alerts can fire while the window is
        // closed.
        T_A6E913D1.Instance.m_gameStateManager.OnValueChange += new System.Action<Core.StoryData.StoryValue>(this.OnVariableChange);
        for (int i = 0; i < this.m_photos.m_graffiti.Length; i++)
        {
            this.m_graffitiVariables.Add(this.m_photos.m_graffiti[i].m_variable.ToLowerInvariant());
        }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Paused with cause `kJournal`; `_Close` lifts the same cause.
        T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, false);
        if (CriAudioManager.Singleton)
        {
            CriAudioManager.Singleton.PauseAllSounds(true, false);
        }
        if (CriAudioManager.Singleton && CriAudioManager.Singleton)
        {
            // The id and playback token are kept so `_Close` can stop this voice with a 0.3 second
            // fade.
            this.m_musicId = CriAudioManager.Singleton.PlaySound(new CriAudioManager.CriPlayParams("FPauseMusic", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null), ref this.m_musicPlayback, this.m_musicId, 0L, 0.3f, false);
        }
        this.ResetWindow();
        // On the first open only, every path is shown and all options are hidden. Location setup
        // and the unlock check are skipped until a later open.
        if (!T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag("Journal_SeenMap"))
        {
            for (int i = 0; i < this.m_locations.Length; i++)
            {
                this.m_locations[i].ShowPath(true);
            }
            this.SetOptions(false, false, false, false, false);
            this.m_photos.Setup();
            T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag("Journal_SeenMap", true);
        }
        else
        {
            // Scene locations map one to one onto map locations, and any other scene falls back to
            // `kSecretLair`. `GetFarewellLocationName` holds the reverse mapping.
            switch (T_A6E913D1.Instance.m_gameDataManager.currentScene.location)
            {
                case JALVEVIA.T_D81BBCF4.eLocation.Upstairs:
                    this.m_currentLocation = T_2FD302B0.eFarewellLocation.kSecretLair;
                    break;
                case JALVEVIA.T_D81BBCF4.eLocation.Attic:
                    this.m_currentLocation = T_2FD302B0.eFarewellLocation.kScaryCave;
                    break;
                case JALVEVIA.T_D81BBCF4.eLocation.Backyard:
                    this.m_currentLocation = T_2FD302B0.eFarewellLocation.kTreasureIsland;
                    break;
                case JALVEVIA.T_D81BBCF4.eLocation.Downstairs:
                    this.m_currentLocation = T_2FD302B0.eFarewellLocation.kPriceCastle;
                    break;
                default:
                    this.m_currentLocation = T_2FD302B0.eFarewellLocation.kSecretLair;
                    break;
            }
            this.m_photos.Setup();
            // Indexed by enum value, so `m_locations` must be ordered like `eFarewellLocation` and
            // hold one entry per value.
            this.m_locations[(int)this.m_currentLocation].Setup();
            this.SetCurrent();
            // Progress is stored as a float and compared as an int. Example: stored 1
            // (`kScaryCave`) and current `kTreasureIsland` (2) gives 1 < 2, so the unlock plays
            // and 2 is stored. Reopening in the same place then does not animate again. With the
            // default of 0, `kSecretLair` never animates.
            if ((int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("Journal_LastMapLoc", 0f) < (int)this.m_currentLocation)
            {
                this.m_locations[(int)this.m_currentLocation].AnimateUnlock();
                T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("Journal_LastMapLoc", (float)((int)this.m_currentLocation));
            }
            this.m_posterLocationCount = 0;
            // Each location starts disabled and is enabled when any poster entry shows at its
            // name. The `break` stops at the first match, so each location adds at most one to the
            // count.
            for (int i = 0; i < this.m_locations.Length; i++)
            {
                this.m_locations[i].ShouldEnable(false);
                string text = this.GetFarewellLocationName(this.m_locations[i].m_location);
                foreach (KeyValuePair<string, _15C6DD6D9.T_76D7E5BB> current in T_2CD30DA2.s_posterData)
                {
                    if (current.Value.ShouldShowAtLocation(text))
                    {
                        this.m_posterLocationCount++;
                        this.m_locations[i].ShouldEnable(true);
                        break;
                    }
                }
            }
            bool optionVisible = this.m_posterLocationCount > 0;
            this.SetOptions(false, false, false, optionVisible, false);
        }
    }

    public void Update()
    {
        // Input is read only while `_113C1A8F5` is true. The journal key closes the window from
        // any view.
        if (this._113C1A8F5)
        {
            if (T_A6E913D1.Instance.m_inputManager.GetInputState(eGameInput.kOpenJournal, true, true, true) == eInputState.kDown)
            {
                this.ExitPressed();
            }
            else
            {
                if (this.m_posters.gameObject.activeInHierarchy)
                {
                    float axis = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMenuNavigateX);
                    this.m_navigateTimer.Update(Time.deltaTime);
                    // A move fires at once when the timer is idle or elapsed, then restarts it.
                    // Holding the stick repeats every 0.5 seconds. Releasing the axis resets the
                    // timer, so the next press moves at once.
                    if (!this.m_navigateTimer.Running || this.m_navigateTimer.IsElapsed)
                    {
                        if (axis < 0f)
                        {
                            this.m_navigateTimer.Restart();
                            this.m_posters.LeftInSpecific();
                        }
                        else if (axis > 0f)
                        {
                            this.m_navigateTimer.Restart();
                            this.m_posters.RightInSpecific();
                        }
                    }
                    else if (axis == 0f)
                    {
                        this.m_navigateTimer.Reset();
                    }
                }
            }
        }
    }

    public void PostersPressed()
    {
        // Clearing drops the current marker and input from every location before selection starts.
        // Highlights are hidden here and restored by `Back` and `ResetWindow`.
        this.ClearLocations();
        for (int i = 0; i < this.m_locations.Length; i++)
        {
            this.m_locations[i].Enable(true);
            this.m_locations[i].ShowHighlight(false);
        }
        this.m_photos.gameObject.SetActive(false);
        this.m_buttons.enabled = true;
        this.m_buttons.ResetMenu();
        this.m_selectingLocation = true;
        // `Select` and `Exit` are shown. `SetOptions` picks `Select` over `Read` because the
        // poster view is still inactive here.
        this.SetOptions(false, false, true, false, true);
    }

    public void LocationHighlighted(T_E7B3AC18 location)
    {
        this.m_highlightedLocation = location.m_location;
    }

    public void LocationSelected()
    {
        // The poster list is keyed by the scene-location name of the last location passed to
        // `LocationHighlighted`.
        this.m_posters.SetupFarewellPosters(this.GetFarewellLocationName(this.m_highlightedLocation));
        this.m_posters.gameObject.SetActive(true);
        this.m_buttons.enabled = false;
        for (int i = 0; i < this.m_locations.Length; i++)
        {
            this.m_locations[i].Enable(false);
        }
    }

    /// <summary>
    /// Returns the names the poster data is matched against. Values outside the enum give an empty
    /// string.
    /// </summary>
    public string GetFarewellLocationName(T_2FD302B0.eFarewellLocation location)
    {
        switch (location)
        {
            case T_2FD302B0.eFarewellLocation.kSecretLair:
                return "Upstairs";
            case T_2FD302B0.eFarewellLocation.kScaryCave:
                return "Attic";
            case T_2FD302B0.eFarewellLocation.kTreasureIsland:
                return "Backyard";
            case T_2FD302B0.eFarewellLocation.kPriceCastle:
                return "Downstairs";
            default:
                return string.Empty;
        }
    }

    public void SetCurrent()
    {
        this.ClearLocations();
        this.m_locations[(int)this.m_currentLocation].SetCurrent(true);
        for (int i = 0; i < this.m_locations.Length; i++)
        {
            // Paths up to and including the current location are shown. Example: current
            // `kTreasureIsland` (2) shows paths 0 to 2 and hides 3.
            this.m_locations[i].ShowPath(i <= (int)this.m_currentLocation);
        }
    }

    public void ClearLocations()
    {
        for (int i = 0; i < this.m_locations.Length; i++)
        {
            this.m_locations[i].SetCurrent(false);
            // Locations take no input until something enables them again.
            this.m_locations[i].AcceptingInput = false;
        }
    }

    public void OnVariableChange(Core.StoryData.StoryValue variable)
    {
        if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null && variable is GameStateVariableModel)
        {
            GameStateVariableModel gameStateVariableModel = variable as GameStateVariableModel;
            // The alert fires only while a level is loaded and only when a graffiti variable
            // becomes positive; a value of zero or below is ignored.
            if (this.m_graffitiVariables.Contains(gameStateVariableModel.Name().ToLowerInvariant()) && gameStateVariableModel.currentValue > 0)
            {
                T_A6E913D1.Instance.m_dawnUI.ShowmGraffitiAlertNotification();
            }
        }
    }

    public void SetOptions(bool showPrevious = false, bool showNext = false, bool showSelect = false, bool showPosters = false, bool showExit = false)
    {
        // Slots follow the order of `eMapOptions`.
        this.m_options.SetVisible(0, showPrevious, false);
        this.m_options.SetVisible(1, showNext, false);
        // `Select` versus `Read` (2, 3) and `Back` versus `PosterBack` (5, 6) depend on whether
        // the poster view is active, whatever the arguments. Callers must therefore change that
        // object's state before calling this.
        this.m_options.SetVisible(2, showSelect && !this.m_posters.gameObject.activeInHierarchy, false);
        this.m_options.SetVisible(3, showSelect && this.m_posters.gameObject.activeInHierarchy, false);
        this.m_options.SetVisible(4, showPosters, false);
        this.m_options.SetVisible(5, !this.m_posters.gameObject.activeInHierarchy, false);
        this.m_options.SetVisible(6, this.m_posters.gameObject.activeInHierarchy, false);
        this.m_options.SetVisible(7, showExit, true);
    }

    public override void UpdateAcceptingInput()
    {
        base.UpdateAcceptingInput();
        this.m_options.UpdateAcceptingInput(this._113C1A8F5);
    }

    public void SetControlType()
    {
        switch (T_A6E913D1.Instance.m_inputManager.CurrentScheme)
        {
            
        }
    }

    public override void Back()
    {
        // Back undoes one level per call: the read view, then the poster list, then location
        // selection, then the base window behavior.
        if (this.m_posters.gameObject.activeInHierarchy)
        {
            if (this.m_posters.m_readParent.gameObject.activeSelf)
            {
                this.m_posters.BackInSpecific();
            }
            else
            {
                this.m_posters.ClearPosters();
                this.m_posters.gameObject.SetActive(false);
                for (int i = 0; i < this.m_locations.Length; i++)
                {
                    this.m_locations[i].Enable(true);
                }
                this.m_buttons.enabled = true;
                // The button bar was not reset, so the previously selected location gets its
                // highlight back.
                this.m_buttons.SelectedButton.Highlight(true, false, false);
                this.SetOptions(false, false, true, false, false);
            }
        }
        else if (this.m_selectingLocation)
        {
            this.m_selectingLocation = false;
            this.m_buttons.enabled = false;
            this.m_photos.gameObject.SetActive(true);
            // Restores the current marker and paths that `PostersPressed` cleared, and shows the
            // posters option only if some location has posters.
            this.SetCurrent();
            bool optionVisible = this.m_posterLocationCount > 0;
            this.SetOptions(false, false, false, optionVisible, false);
            for (int i = 0; i < this.m_locations.Length; i++)
            {
                this.m_locations[i].ShowHighlight(true);
            }
        }
        else
        {
            base.Back();
        }
    }

    public void ExitPressed()
    {
        this.CloseWindow();
    }

    public override void _Close()
    {
        base._Close();
        T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kJournal, false);
        this.m_posters.ClearPosters();
        // The voice is stopped only when both the token and the voice for the stored id exist,
        // with a 0.3 second fade.
        if (this.m_musicPlayback != null && this.m_musicPlayback.GetVoice(this.m_musicId) != null)
        {
            this.m_musicPlayback.GetVoice(this.m_musicId).Stop(this.m_musicId, 0.3f);
        }
    }

    public override void ResetWindow()
    {
        // Called from `Awake` and from each `OnOpen`, it returns to the photos view with poster
        // and selection state cleared and all highlights shown.
        base.ResetWindow();
        this.m_buttons.enabled = false;
        this.ClearLocations();
        this.m_selectingLocation = false;
        this.m_posters.gameObject.SetActive(false);
        this.m_navigateTimer.Reset();
        this.m_photos.gameObject.SetActive(true);
        for (int i = 0; i < this.m_locations.Length; i++)
        {
            this.m_locations[i].ShowHighlight(true);
        }
    }

    private void OnDestroy()
    {
        UICamera.onSchemeChange -= new UICamera.OnSchemeChange(this.SetControlType);
        T_A6E913D1.Instance.m_gameStateManager.OnValueChange -= new System.Action<Core.StoryData.StoryValue>(this.OnVariableChange);
    }
}
