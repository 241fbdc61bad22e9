/*
 * Runs the end-of-episode sequence as a state machine: credits, then the choices summary, then a
 * teaser or ending movie, then a next-episode panel with menu, store and start buttons. Each stage
 * moves on from a completion event: the credits' OnDoneScrolling, the choice window's OnExitWindow
 * or CriMovieManager.OnMovieFinished. Each handler unsubscribes itself when it runs. OnOpen starts
 * only from kStart, and buttons that end the sequence set kFinished, which CloseWindow turns back
 * into kStart. Episode 3 can also enter through Episode3Ending, and episode 4 skips the movie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class T_C3DBAF42 : T_A67E7A0
{

    public T_6025074F m_creditsUI;
    public T_35562F97 m_choiceWindow;
    public MovieWindow m_movieWindow;
    public MainMenuNextEpisode m_nextEpisode;

    public const string EPISODE_2_TEASER = "E1S11_ComingSoonLength720p.usm";
    public const string EPISODE_3_TEASER = "E2_S07_NextTimeOnLiSBtS_Ep3_1080p30.usm";

    public const int INTIMACY_THRESHOLD = 7;
    public const string EPISODE_3_END_A = "E3_S09K_A.usm";
    public const string EPISODE_3_END_B = "E3_S09K_B.usm";
    public const string EPISODE_3_END_D = "E3_S09L.usm";

    /// <summary>
    /// Stages advance in declared order; kFinished only marks that CloseWindow should reset to
    /// kStart.
    /// </summary>
    enum eEndSequenceState { kStart, kCredits, kChoices, kTeaser, kNextEpisode, kFinished };

    eEndSequenceState m_endSequence;

    public override void Awake()
    {
        base.Awake();
        m_endSequence = eEndSequenceState.kStart;

        m_nextEpisode.Init();
        // The next-episode panel stays hidden until PlayNextEpisodeButton sets it up.
        m_nextEpisode.gameObject.SetActive(false);
    }

    public override void OnOpen()
    {
        base.OnOpen();

        m_nextEpisode.gameObject.SetActive(false);

        // Reopening the window mid-sequence skips this block, so credits are not restarted or
        // subscribed twice.
        if (m_endSequence == eEndSequenceState.kStart)
        {
            T_A6E913D1.Instance.PauseGame( false, T_A6E913D1.ePauseCause.kNone, false );

            T_A6E913D1.Instance.m_overrideBlackScreen = false;
            T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.clear);
            T_A6E913D1.Instance.m_dawnUI.LoadMainMenuUI();

            // Window references left empty in the inspector are looked up by name on first open.
            if (m_creditsUI == null) {
                m_creditsUI = T_E7B3064D.Singleton.GetWindow<T_6025074F>("CreditsWindow");
            }

            if (m_movieWindow == null) {
                m_movieWindow = T_E7B3064D.Singleton.GetWindow<MovieWindow>("MovieWindow");
            }

            StartCredits();
        }
    }

    public void Episode3Ending(CriAudioManager.PlayToken card, uint cueId) {
        // Credits start only when not already running, which avoids a second OnDoneScrolling
        // subscription; the card and cue are passed on either way.
        if (m_endSequence != eEndSequenceState.kCredits) {
            StartCredits();
        }
        m_creditsUI.Episode3End(card, cueId);
    }


    public override void CloseWindow()
    {
        base.CloseWindow();
        if (m_endSequence == eEndSequenceState.kFinished) {
            m_endSequence = eEndSequenceState.kStart;
        }
    }


    void StartCredits()
    {
        m_endSequence = eEndSequenceState.kCredits;
        // ShowChoices removes this handler when scrolling ends, pairing each StartCredits call
        // with one removal.
        m_creditsUI.OnDoneScrolling += ShowChoices;
        m_creditsUI.gameObject.SetActive(true);
        if (T_A6E913D1.Instance)
        {
            // Episode numbers outside 1 to 4 leave the credits window unchanged.
            switch (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber) 
            {
                case 1:
                    m_creditsUI.Episode1Selected();
                    break;
                case 2:
                    m_creditsUI.Episode2Selected();
                    break;
                case 3:
                    // handled above via set credit action
                    break;
                case 4:
                    m_creditsUI.Episode4Selected();
                    break;
            }
        }
    }

    void ShowChoices()
    {
        m_creditsUI.OnDoneScrolling -= ShowChoices;
        if (m_choiceWindow == null) {
            m_choiceWindow = T_E7B3064D.Singleton.GetWindow<T_35562F97>("ChoicesWindow");
        }
        // Example: with three entries in m_majorChoices, episodes 1 to 3 show the choices summary
        // and episode 4 goes straight to StartTeaser.
        if (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber <= m_choiceWindow.m_majorChoices.Length) 
        {
            CriAudioManager.Singleton.StopAllSounds(true);
            CriAudioManager.Singleton.startAllSounds();

            m_endSequence = eEndSequenceState.kChoices;
            m_creditsUI.OnDoneScrolling -= ShowChoices;
            // StartTeaser runs when the player leaves the choices window and removes this handler
            // itself.
            m_choiceWindow.OnExitWindow += StartTeaser;
            m_creditsUI.gameObject.SetActive(false);
            m_choiceWindow.OpenWindow(false);
        }
        else
        {
            // On this path the choices window was never opened; StartTeaser still calls its
            // CloseWindow.
            StartTeaser();
        }
    }

    void StartTeaser()
    {
        m_endSequence = eEndSequenceState.kTeaser;
        m_choiceWindow.OnExitWindow -= StartTeaser;
        m_choiceWindow.CloseWindow();
        // With no movie window nothing is subscribed, and the sequence stays at kTeaser.
        if (m_movieWindow != null) {
            switch (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber) {
                case 1:
                    // The finish handler is added before PlayMovie starts.
                    CriMovieManager.OnMovieFinished += PlayNextEpisodeButton;
                    m_movieWindow.OpenWindow();
                    Queue<CriMovieManager.CriMoviePeram> movies = new Queue<CriMovieManager.CriMoviePeram>();
                    CriMovieManager.CriMoviePeram m1 = new CriMovieManager.CriMoviePeram(EPISODE_2_TEASER, 3.0f, 3.0f, new Color32(0,0,0,255), new Color32(0,0,0,255), CriAudioManager.CriPlayParams.DefaultPerams());
                    movies.Enqueue(m1);
                    m_movieWindow.PlayMovie(movies, false, true);
                    break;
                case 2:
                    CriMovieManager.OnMovieFinished += PlayNextEpisodeButton;
                    m_movieWindow.OpenWindow();
                    Queue<CriMovieManager.CriMoviePeram> movies2 = new Queue<CriMovieManager.CriMoviePeram>();
                    CriMovieManager.CriMoviePeram m2 = new CriMovieManager.CriMoviePeram(EPISODE_3_TEASER, 3.0f, 3.0f, new Color32(0,0,0,255), new Color32(0,0,0,255), CriAudioManager.CriPlayParams.DefaultPerams());
                    movies2.Enqueue(m2);
                    m_movieWindow.PlayMovie(movies2, false, true);
                    break;
                case 3:
                    CriMovieManager.OnMovieFinished += PlayNextEpisodeButton;
                    m_movieWindow.OpenWindow();
                    int iVal = -1;
                    int kissed = -1;
                    if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_gameStateManager != null) {
                        // Example: Intimacy_counter 8 picks ending A; 7 with e2_s06_kissed 0 picks
                        // B; any counter with e2_s06_kissed equal to 1 picks A.
                        iVal = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("Intimacy_counter");
                        kissed = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal("e2_s06_kissed");
                        Queue<CriMovieManager.CriMoviePeram> endingSequence3 = new Queue<CriMovieManager.CriMoviePeram>();
                        CriMovieManager.CriMoviePeram m3;
                        if (iVal > INTIMACY_THRESHOLD || kissed == 1)
                        {
                            // A
                            m3 = new CriMovieManager.CriMoviePeram(EPISODE_3_END_A, 3.0f, 0.25f, new Color32(0,0,0,255), new Color32(255,255,255,255), CriAudioManager.CriPlayParams.DefaultPerams());
                        }
                        else
                        {
                            // B
                            m3 = new CriMovieManager.CriMoviePeram(EPISODE_3_END_B, 3.0f, 0.25f, new Color32(0,0,0,255), new Color32(255,255,255,255), CriAudioManager.CriPlayParams.DefaultPerams());
                        }
                    
                        // The closing clip follows A or B; m3's second time and colour (0.25,
                        // white) match m4's first, while the outer ends use 3.0 and black.
                        CriMovieManager.CriMoviePeram m4 = new CriMovieManager.CriMoviePeram(EPISODE_3_END_D, 0.25f, 3.0f, new Color32(255,255,255,255), new Color32(0,0,0,255), CriAudioManager.CriPlayParams.DefaultPerams());
                
                        endingSequence3.Enqueue(m3);
                        endingSequence3.Enqueue(m4);
                        m_movieWindow.PlayMovie(endingSequence3, false, true);
                    }
                    break;
                case 4:
                    // Episode 4 has no movie and calls the handler directly, so the game mode
                    // reset and panel setup still run.
                    PlayNextEpisodeButton();
                    break;
            }
        }
    }

    void PlayNextEpisodeButton()
    {
        // Removed first so later movie finishes elsewhere do not call back into this window.
        CriMovieManager.OnMovieFinished -= PlayNextEpisodeButton;


        // [BUG] [568] Ensure the mode is set to kNone (story) on all exit paths
        T_A6E913D1.Instance.m_gameModeManager.SetMode( eGameMode.kNone );

        // Stays at kNextEpisode until a button handler sets kFinished.
        m_endSequence = eEndSequenceState.kNextEpisode;
        m_movieWindow.CloseWindow();
        m_nextEpisode.Setup();
    }

    public void EpisodeMenuPressed() {
        // kFinished is set before CloseWindow so the override resets the stage to kStart; in the
        // other order the stage would stay kFinished and the next OnOpen would not start credits.
        m_endSequence = eEndSequenceState.kFinished;
        CloseWindow();
        T_A6E913D1.Instance.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kEpisodeSelect, true);
    }

    public void StartEpisodePressed()
    {
        m_endSequence = eEndSequenceState.kFinished;
        EpisodeSelectWindow episodeSelect = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
        // If StartEpisode returns false the window stays open with the stage already at kFinished,
        // so a later CloseWindow still resets it.
        if (episodeSelect.m_episodeSelect.StartEpisode( m_nextEpisode.m_nextEpisode )) {
            CloseWindow();
        }
    }

    public void BuyEpisodePressed()
    {
        // Each link of the chain is checked, so the press does nothing without a DLC manager or a
        // next episode.
        if (T_A6E913D1.Instance.m_dlcManager != null && m_nextEpisode != null && m_nextEpisode.m_nextEpisode != null)
        {
            T_A6E913D1.Instance.m_dlcManager.ShowStorePageForContent(m_nextEpisode.m_nextEpisode.GetEpisodeProductID());
        }
    }

    public void BuySeasonPassPressed() {
        if (T_A6E913D1.Instance.m_dlcManager != null)
        {
            // An unpurchased season pass opens its store page; if owned, the deluxe update page
            // opens instead, and with both owned the press does nothing.
            T_4A7785DA.ContentState state = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(true), false);
            if (state != T_4A7785DA.ContentState.Purchased)
            {
                T_A6E913D1.Instance.m_dlcManager.ShowStorePageForContent(T_A6E913D1.Instance.m_dlcManager.GetSeasonPassID(true));
            }
            else
            {
                T_4A7785DA.ContentState deluxeContentState = T_A6E913D1.Instance.m_dlcManager.CheckStateOfContent(T_A6E913D1.Instance.m_dlcManager.GetDeluxeUpdateID(), false);
                if (deluxeContentState != T_4A7785DA.ContentState.Purchased)
                {
                    T_A6E913D1.Instance.m_dlcManager.ShowStorePageForContent(T_A6E913D1.Instance.m_dlcManager.GetDeluxeUpdateID());
                }
                else
                {
                    // Customer has season pass and deluxe upgrade
                }
            }
        }
    }

    public void ViewTrailerPressed() {
    }

    // Credits
    public void CollectorModePressed()
    {
        // Same order as EpisodeMenuPressed, but returns to scene selection instead of episode
        // selection.
        m_endSequence = eEndSequenceState.kFinished;
        CloseWindow();
        T_A6E913D1.Instance.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kSceneSelect, true);
    }

    // Next Episode
    public void DownloadPressed() {
        Debug.Log("TODO: Download");
    }

    public void CleanupWindow()
    {
        // Needs m_creditsUI set, either in the inspector or by OnOpen's lookup.
        m_creditsUI.CleanUp();
    }
}
