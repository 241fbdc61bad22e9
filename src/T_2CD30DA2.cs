/*
 * Shows a sequence of posters in a dialog window and lets the player page through them and read
 * their text. Poster definitions are read from data files at Awake into a static lookup keyed by
 * lower-case node name. When the window opens, the current graph node's mode object supplies the
 * poster names for this visit; each name reserves a pooled entry, is matched against the lookup,
 * and has its texture requested from a bundle. The bundle callback stores the texture and
 * refreshes the panel if that entry is on screen. UpdatePanel draws the current entry and runs its
 * entry object, which feeds text back through TextTriggered; closing unloads every bundle and
 * frees the pool.
 */
using _15C6DD6D9;
using _15C6DD6D9._14FDF87F1;
using _169E4A3E;
using JALVEVIA;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The window dialog component for viewing posters and reading their text
/// </summary>
public class T_2CD30DA2 : T_7D0B406F
{

    /// <summary>
    /// Pooled per-poster record that pairs the poster data with its loaded texture and the bundle
    /// that holds it.
    /// </summary>
    public class T_67A69C3C
    {
        public T_76D7E5BB m_poster;
        public Texture m_texture;
        public T_A657315E m_bundle;

        /// <summary>
        /// Unload(true) also destroys assets loaded from the bundle, so the texture reference is
        /// dropped along with it.
        /// </summary>
        public void Unload()
        {
            m_poster = null;
            m_texture = null;
            // The wrapper can exist without an AssetBundle when a load failed or has not returned
            // yet.
            if (m_bundle != null && m_bundle.assetBundle != null)
            {
                m_bundle.assetBundle.Unload(true);
                m_bundle.assetBundle = null;
            }
            m_bundle = null;
        }
    }

    #region Public Variables
    /// <summary>
    /// The background image displayed
    /// </summary>
    public UITexture m_displayImage;

    /// <summary>
    /// The text displayed with the displayed image
    /// </summary>
    public T_A243E23D m_displayText;

    /// <summary>
    /// The parent holding the read option and the text under it
    /// </summary>
    public GameObject m_readParent;

    /// <summary>
    /// The button for the next arrow
    /// </summary>
    public UISprite m_nextArrow;

    /// <summary>
    /// The button for the previous arrow
    /// </summary>
    public UISprite m_previousArrow;

    /// <summary>
    /// The options panel to control the visibility of the previous, next and read options
    /// </summary>
    public MenuButtonBar m_options;

    /// <summary>
    /// The object pool to hold the poster entries in the poster window
    /// Used to manage and limit the entries created in the poster window
    /// </summary>
    public T_9567814B<T_67A69C3C> m_objectPool;
    #endregion

    #region Private Variables
    /// <summary>
    /// True while the read text is shown; Update ignores axis navigation until BackPressed clears
    /// it.
    /// </summary>
    private bool m_isReading = false;
    /// <summary>
    /// Set after an axis step and cleared only when the axis returns inside the dead zone, so
    /// holding the stick moves one poster, not one per frame.
    /// </summary>
    private bool m_axisHeld = false;
    private T_951AB390 m_posterMode = null;
    private const int kPoolSize = 5;
    /// <summary>
    /// Posters already started during this opening; cleared in ResetWindow, it decides whether
    /// UpdatePanel starts a poster fully or only replays its actions.
    /// </summary>
    private List<_15C6DD6D9.T_311FD922> m_seenPosters = new List<_15C6DD6D9.T_311FD922>();
    /// <summary>
    /// Height cap of 593 pixels for the displayed image.
    /// </summary>
    private int m_maxImageHeight = 625-32;
    private int m_maxImageWidth = 1075;
    /// <summary>
    /// Example: an axis value of 0.15 counts as released, 0.5 steps to the next poster and -0.5 to
    /// the previous one.
    /// </summary>
    private float m_axisDeadZone = 0.2f;
    /// <summary>
    /// Set by NextPanel/PreviousPanel and cleared at the start of Update, so at most one step
    /// happens between two Update calls even if a button and the axis both fire.
    /// </summary>
    private bool m_panelChangedThisFrame = false;
    /// <summary>
    /// Index into m_currentPosters; ResetWindow and SetupPictures set it to 0.
    /// </summary>
    private int m_currentIndex = -1;
    #endregion

    #region Public Variables
    public List<T_67A69C3C> m_currentPosters = new List<T_67A69C3C>();
    /// <summary>
    /// Static, so every instance shares one lookup; the first definition loaded under a key wins.
    /// </summary>
    public static Dictionary<string, T_76D7E5BB> s_posterData = new Dictionary<string, T_76D7E5BB>();
    #endregion


    // Use this for initialization
    public override void Awake()
    {
        base.Awake();

        // Removed again in OnDestroy.
        UICamera.onSchemeChange += SetControlType;

        m_objectPool = new T_9567814B<T_67A69C3C>();
        // Pool of kPoolSize (5) entries that SetupPictures reserves from and ClearPosters frees
        // back.
        m_objectPool.Init(kPoolSize);
        LoadData();
    }

    /// <summary>
    /// Loads four file pairs; posters are taken from the second path of each pair.
    /// </summary>
    public void LoadData()
    {
        string dataPath = Application.streamingAssetsPath + "/Data/DataScripts/";
        LoadPosterData(dataPath + "Posters_DIALOG.et.bytes", dataPath + "Posters.et.bytes");
        LoadPosterData(dataPath + "E2_Posters_DIALOG.et.bytes", dataPath + "E2_Posters.et.bytes");
        LoadPosterData(dataPath + "E3_Posters_DIALOG.et.bytes", dataPath + "E3_Posters.et.bytes");
        LoadPosterData(dataPath + "E4_Posters_DIALOG.et.bytes", dataPath + "E4_Posters.et.bytes");
    }

    private void LoadPosterData(string dialogPath, string posterPath)
    {
        T_1C4E8E29 dialogProject = GameDataManager.LoadDataProject(dialogPath, true);
        T_1C4E8E29 posterProject = GameDataManager.LoadDataProject(posterPath, true);
        // Only children of type T_76D7E5BB are added; other children and a null project are
        // skipped.
        if (posterProject != null)
        {
            for (int i = 0; i < posterProject.m_children.Count; ++i)
            {
                if (posterProject.m_children[i] is T_76D7E5BB)
                {
                    T_76D7E5BB poster = posterProject.m_children[i] as T_76D7E5BB;
                    // Keys are lower-cased so SetupPictures can match case-insensitively; a name
                    // that already exists from an earlier pair is ignored.
                    if (!s_posterData.ContainsKey(poster.nodeName.ToLowerInvariant()))
                    {
                        s_posterData.Add(poster.nodeName.ToLowerInvariant(), poster);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Closes at once, before touching any posters, when the current graph node's mode object is
    /// not a T_951AB390.
    /// </summary>
    public override void OnOpen()
    {
        base.OnOpen();
        ResetWindow();
        m_posterMode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode.modeObject as T_951AB390;
        if (m_posterMode == null)
        {
            CloseWindow();
            return;
        }
        SetupPictures();
    }

    /// <summary>
    /// Reset to defaults
    /// </summary>
    public override void ResetWindow()
    {
        SetControlType();
        m_currentIndex = 0;
        m_readParent.gameObject.SetActive(false);
        // Clearing this means each opening re-runs first-view handling for every poster.
        m_seenPosters.Clear();
    }

    #region SetUp
    /// <summary>
    /// Sets up the pictures to be displayed in the panel from the stored mode object
    /// </summary>
    public void SetupPictures()
    {
        // Hides the old image and options, then ClearPosters releases the previous bundles and
        // frees the pool before new entries are reserved.
        ClearPanel();
        m_currentIndex = 0;
        ClearPosters();

        if (m_posterMode.posters != null)
        {
            for (int i = 0; i < m_posterMode.posters.Count; i++)
            {
                T_67A69C3C entry = m_objectPool.ReserveObject();
                // Normalises the name to match the lookup keys, e.g. " Poster_A\r\n" becomes
                // "poster_a".
                string posterKey = m_posterMode.posters[i].ToLowerInvariant().Trim().Replace("\n", string.Empty).Replace("\r", string.Empty);
                // assign poster data
                s_posterData.TryGetValue(posterKey, out entry.m_poster);
                m_currentPosters.Add(entry);
            }
        }
        // With no poster names the window backs out instead of showing an empty panel.
        if (m_currentPosters.Count > 0)
        {
            LoadPosterArt();
        }
        else
        {
            Back();
            return;
        }
    }

    /// <summary>
    /// Loads the poster's images from the asset bundles
    /// </summary>
    private void LoadPosterArt()
    {
        // Requests one bundle per entry; the results arrive through PosterArtLoaded, which fills
        // the panel when the current entry's callback runs.
        for (int i = 0; i < m_currentPosters.Count; i++)
        {
            if (m_currentPosters[i].m_poster != null && m_currentPosters[i].m_poster.GetTextureName() != null)
            {
                m_currentPosters[i].m_bundle = new T_A657315E();
                // Example: texture name "Art/Poster01" gives "Posters/art/poster01" followed by
                // the bundle postfix.
                m_currentPosters[i].m_bundle.bundleName = "Posters/" + m_currentPosters[i].m_poster.GetTextureName().ToLowerInvariant() + T_317B260D.BUNDLE_POSTFIX;
                SimpleBundleLoader.LoadDLCBundle(m_currentPosters[i].m_bundle.bundleName, this.PosterArtLoaded, m_currentPosters[i]);

            }
            else
            {
                // One entry without data or a texture name backs out of the window; requests
                // already issued for earlier entries still call back and are unloaded there once
                // those entries have been cleared.
                Back();
                return;
            }
        }
    }
    #endregion

    #region Asset Bundle Callbacks
    /// <summary>
    /// Bundle load callback for poster art
    /// </summary>
    /// <param name="bundle">The loaded bundle, or null if loading failed</param>
    /// <param name="userData">The poster entry the bundle was loaded for</param>
    /// <returns>Always true</returns>
    public bool PosterArtLoaded(AssetBundle bundle, System.Object userData)
    {
        // Callbacks carrying anything other than an entry are ignored.
        T_67A69C3C entry = userData as T_67A69C3C;
        if (entry == null)
        {
            return true;
        }

        // The entry was cleared before its bundle arrived, so the bundle is unloaded right away
        // rather than kept.
        if (!m_currentPosters.Contains(entry))
        {
            if (bundle != null)
            {
                bundle.Unload(true);
            }
            return true;
        }

        // A failed load leaves no texture; the panel still refreshes for the current entry so its
        // text and options appear without an image.
        if (bundle == null)
        {
            entry.m_texture = null;
            if (entry == m_currentPosters[m_currentIndex])
            {
                UpdatePanel();
            }
            return true;
        }

        entry.m_bundle.assetBundle = bundle;
        string textureName = entry.m_poster.GetTextureName();
        // The asset inside the bundle is named without its folder: "Art/Poster01" loads as
        // "Poster01".
        int slashIndex = textureName.LastIndexOf("/");
        if (slashIndex > -1)
        {
            textureName = textureName.Substring(slashIndex + 1);
        }
        entry.m_texture = entry.m_bundle.assetBundle.LoadAsset(textureName, typeof(Texture2D)) as Texture2D;
        // Entries other than the current one are stored silently and drawn when navigated to.
        if (entry == m_currentPosters[m_currentIndex])
        {
            UpdatePanel();
        }
        return true;
    }
    #endregion

    #region Per Frame Updates

    /// <summary>
    /// Polls horizontal navigation only while _113C1A8F5 is true; an axis inside the dead zone
    /// clears m_axisHeld.
    /// </summary>
    public void Update()
    {
        m_panelChangedThisFrame = false;

        if (_113C1A8F5)
        {
            float axis = T_A6E913D1.Instance.m_inputManager.GetAxis(eGameInput.kMenuNavigateX);

            if (Mathf.Abs(axis) < m_axisDeadZone)
            {
                m_axisHeld = false;
                return;
            }

            // Steps only on a fresh push and never while reading.
            if (axis > m_axisDeadZone && !m_isReading && !m_axisHeld)
            {
                NextPanel();
                m_axisHeld = true;
                return;
            }

            if (axis < -1.0f * m_axisDeadZone && !m_isReading && !m_axisHeld)
            {
                PreviousPanel();
                m_axisHeld = true;
                return;
            }
        }
    }
    #endregion

    #region Internal Callback Functions
    /// <summary>
    /// Read option pressed
    /// </summary>
    public void ReadPressed()
    {
        // Option 2 is the read option; 1 and 0 are next and previous, as set in VisNextPanel and
        // VisPreviousPanel.
        m_options.SetVisible(2, false);
        VisNextPanel(false);
        VisPreviousPanel(false);
        m_readParent.gameObject.SetActive(true);
        m_isReading = true;
    }

    /// <summary>
    /// Back option pressed
    /// </summary>
    public void BackPressed()
    {
        // Leaving read mode re-runs UpdatePanel, which clears the text and replays the poster so
        // the options and text are rebuilt.
        if (m_isReading)
        {
            m_options.SetVisible(2, true);
            m_readParent.gameObject.SetActive(false);
            m_isReading = false;
            UpdatePanel();
        }
        else
        {
            Back();
        }
    }

    /// <summary>
    /// Clears the panel and sets sub panels inactive
    /// </summary>
    public void ClearPanel()
    {
        m_displayImage.mainTexture = null;
        m_options.Hide();
        m_readParent.gameObject.SetActive(false);
        VisNextPanel(false);
        VisPreviousPanel(false);
    }

    /// <summary>
    /// Updates the panel with the current picture and options
    /// </summary>
    public void UpdatePanel()
    {
        // Requires the current entry to have poster data; this dereferences it before any bounds
        // or null check.
        string aLocationName = GetCurrentLocationName();
        m_currentPosters[m_currentIndex].m_poster.SetShouldShowAtLocation(aLocationName, true);

        // Sizing example: a 2000x1000 texture gets height min(593, 1000) = 593 and width 1186 by
        // aspect, which exceeds 1075, so it switches to width-based sizing at 1075 wide; an
        // 800x400 texture stays 800x400 because the clamp never scales above the texture's own
        // height.
        if (m_currentPosters.Count > m_currentIndex && m_currentPosters[m_currentIndex].m_texture != null)
        {
            m_displayImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            T_531F2DD3.SetUITexture(m_displayImage, m_currentPosters[m_currentIndex].m_texture, true);
            m_displayImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            m_displayImage.height = Mathf.Clamp(m_maxImageHeight, 2, m_currentPosters[m_currentIndex].m_texture.height);
            if (m_displayImage.width > m_maxImageWidth)
            {
                m_displayImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                m_displayImage.width = m_maxImageWidth;
            }
        }
        else
        {
            m_displayImage.mainTexture = null;
        }

        // Text is rebuilt by TextTriggered as the poster's entry object runs.
        m_displayText.text = string.Empty;
        m_displayText.textKey = string.Empty;

        // The read option stays hidden until TextTriggered receives some text.
        m_options.SetVisible(2, false);
        m_options.Show();

        bool hasBlockingChild = false;
        // Three cases: inactive and unseen starts the poster through the ambient manager; inactive
        // and seen, or already active, only replays its action objects.
        if (!m_currentPosters[m_currentIndex].m_poster.isActive)
        {
            if (!m_seenPosters.Contains(m_currentPosters[m_currentIndex].m_poster))
            {
                m_currentPosters[m_currentIndex].m_poster.m_actionObjectsOnly = false;
                m_seenPosters.Add(m_currentPosters[m_currentIndex].m_poster);
                T_F53DDC15 currentMode = null;
                // The current mode is passed only when it is a T_A0855345, otherwise null.
                if (T_A6E913D1.Instance.m_graphManager.currentMode is T_A0855345)
                {
                    currentMode = T_A6E913D1.Instance.m_graphManager.currentMode;
                }
                T_A6E913D1.Instance.m_ambientManager.HandleGenericEntryObject(m_currentPosters[m_currentIndex].m_poster, true, currentMode);
                // Checked only on a poster's first start: if it contains a T_7203ACD9 node
                // anywhere, every other active poster is stopped.
                hasBlockingChild = m_currentPosters[m_currentIndex].m_poster.GetChildRecursive(typeof(T_7203ACD9)) != null;
            }
            else
            {
                m_currentPosters[m_currentIndex].m_poster.m_actionObjectsOnly = true;
                m_currentPosters[m_currentIndex].m_poster.InstantTraversal();
            }
        }
        else
        {
            if (!m_seenPosters.Contains(m_currentPosters[m_currentIndex].m_poster))
            {
                m_seenPosters.Add(m_currentPosters[m_currentIndex].m_poster);
            }
            m_currentPosters[m_currentIndex].m_poster.m_actionObjectsOnly = true;
            m_currentPosters[m_currentIndex].m_poster.InstantTraversal();
        }
        if (hasBlockingChild)
        {
            for (int i = 0; i < m_currentPosters.Count; ++i)
            {
                if (i != m_currentIndex && m_currentPosters[i].m_poster.isActive)
                {
                    m_currentPosters[i].m_poster.StopEntryObject();
                }
            }
        }

        // Example with three posters: index 0 shows only next, index 2 shows only previous.
        VisNextPanel(m_currentIndex + 1 < m_currentPosters.Count);
        VisPreviousPanel(m_currentIndex > 0);
    }

    /// <summary>
    /// Turns the next panel on and off
    /// </summary>
    /// <param name="visible">Whether the next option is shown</param>
    public void VisNextPanel(bool visible)
    {
        m_options.SetVisible(1, visible);
        m_nextArrow.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Turns the previous panel on and off
    /// </summary>
    /// <param name="visible">Whether the previous option is shown</param>
    public void VisPreviousPanel(bool visible)
    {
        m_options.SetVisible(0, visible);
        m_previousArrow.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Turns to the next panel
    /// </summary>
    public void NextPanel()
    {
        // Stays at the ends rather than wrapping, and ignores a second step in the same frame.
        if (m_currentIndex + 1 >= m_currentPosters.Count || m_panelChangedThisFrame)
        {
            return;
        }

        m_currentIndex++;
        UpdatePanel();
        m_panelChangedThisFrame = true;
    }

    /// <summary>
    /// Turns to the previous panel
    /// </summary>
    public void PreviousPanel()
    {
        if (m_currentIndex - 1 < 0 || m_panelChangedThisFrame)
        {
            return;
        }

        m_currentIndex--;
        UpdatePanel();
        m_panelChangedThisFrame = true;
    }
    #endregion

    #region Internal Functions
    /// <summary>
    /// Unloads the posters and its asset bundles
    /// </summary>
    public void ClearPosters()
    {
        // Entries are unloaded before the list is cleared and the pool freed, so reused entries
        // start empty and late bundle callbacks find their entry gone and unload.
        m_displayImage.mainTexture = null;
        m_readParent.gameObject.SetActive(false);
        for (int i = 0; i < m_currentPosters.Count; i++)
        {
            if (m_currentPosters[i] != null)
            {
                m_currentPosters[i].Unload();
            }
        }
        m_currentPosters.Clear();
        m_objectPool.FreeAll();
    }
    #endregion

    #region Window Commands
    public override void _Close()
    {
        base._Close();

        // Flags the graph node as closed when it is a T_292E8302, then releases the posters.
        T_292E8302 posterNode = T_A6E913D1.Instance.m_graphManager.CurrentGraphNode as T_292E8302;

        if (posterNode != null)
        {
            posterNode.m_posterClosed = true;
        }

        ClearPosters();
    }

    public void SetControlType()
    {
    }

    /// <summary>
    /// Updates the input blocking variable and passes it through to the options UI
    /// </summary>
    public override void UpdateAcceptingInput()
    {
        base.UpdateAcceptingInput();
        // Passes the same input flag that gates Update on to the option buttons.
        m_options.UpdateAcceptingInput(_113C1A8F5);
    }
    #endregion

    #region External Callback Functions
    /// <summary>
    /// Appends text only when it comes from the current poster, one line per call, using the
    /// localized string for textKey when localization is on.
    /// </summary>
    public void TextTriggered(T_76D7E5BB poster, string text, string textKey)
    {
        if (m_currentPosters[m_currentIndex].m_poster == poster)
        {
            if (!string.IsNullOrEmpty(m_displayText.text))
            {
                m_displayText.text += "\n";
            }
            if (T_A7F32A9D.s_useLocalization)
            {
                m_displayText.text += T_A7F32A9D.Get(textKey);
            }
            else
            {
                m_displayText.text += text;
            }
        }

        // The read option is shown whenever any text is displayed, even if this call came from
        // another poster.
        if (!string.IsNullOrEmpty(m_displayText.text))
        {
            m_options.SetVisible(2, true);
        }
    }

    /// <summary>
    /// Maps the current scene's location to the name UpdatePanel passes to SetShouldShowAtLocation;
    /// returns an empty string with no scene or an unlisted location.
    /// </summary>
    public string GetCurrentLocationName()
    {
        T_D81BBCF4 currentScene = T_A6E913D1.Instance.m_gameDataManager.currentScene;
        if (currentScene != null)
        {
            switch (currentScene.location)
            {
                case T_D81BBCF4.eLocation.Overlook:
                    return "Overlook";
                case T_D81BBCF4.eLocation.Mill:
                    return "The Mill";
                case T_D81BBCF4.eLocation.Junkyard:
                    return "Junkyard";
                case T_D81BBCF4.eLocation.AmberHouse:
                    return "Amber House";
                case T_D81BBCF4.eLocation.Hospital:
                    return "Hospital";
                case T_D81BBCF4.eLocation.PriceHouse:
                    return "Price House";
                case T_D81BBCF4.eLocation.Campus:
                    return "Campus";
                case T_D81BBCF4.eLocation.DramaLab:
                    return "Drama Lab";
                case T_D81BBCF4.eLocation.Tempest:
                    return "Tempest";
                case T_D81BBCF4.eLocation.Dorms:
                    return "Dorms";
                case T_D81BBCF4.eLocation.Upstairs:
                    return "Upstairs";
                case T_D81BBCF4.eLocation.Attic:
                    return "Attic";
                case T_D81BBCF4.eLocation.Backyard:
                    return "Backyard";
                case T_D81BBCF4.eLocation.Downstairs:
                    return "Downstairs";
            }
        }
        return string.Empty;
    }
    #endregion

    void OnDestroy()
    {
        // Matches the subscription made in Awake.
        UICamera.onSchemeChange -= SetControlType;
    }
}
