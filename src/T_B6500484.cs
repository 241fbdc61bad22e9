/*
 * Drives a notification window for major and minor choices, newly unlocked dialog, a missing map
 * and save progress, and closes itself once the relevant animations end. Awake finds the longest
 * tween in each tween group and hooks TweenFinished to the outro ones. TweenFinished closes the
 * window only when no save is pending and none of those tweens is still enabled and active. Each
 * show method hides the other messages of its kind, resets its tweens and opens the window, and
 * the message labels appear only in scenes listed in m_episode1LastLevels. Save progress is polled
 * in Update until the save manager is idle.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class T_B6500484 : T_A67E7A0 {

    public GameObject m_majorChoice; // active during major choice (combined with tweens
    public T_A243E23D m_majorChoiceMsg; // root message TextKeyLabel that contains message
    public T_4609CBAE[] m_majorChoiceTweens; // list of tween roots

    public T_4609CBAE[] m_majorChoiceTweenOuts; // list of tween roots


    public GameObject m_minorChoice; // active during minor choice (combined with tweens
    public T_A243E23D m_minorChoiceMsg; // root message TextKeyLabel that contains message
    public T_4609CBAE[] m_minorChoiceTweenOuts; // list of tween roots

    public GameObject m_newDialog; // active when a new dialog is unlocked
    public T_A243E23D m_newDialogMsg; // root message TextKeyLabel that contains message
    public T_4609CBAE[] m_newDialogTweens; // list of tween roots

    public GameObject m_saving; // active when saving
    public UISpriteAnimation m_savingAnim;
    public UISpriteAnimation m_learnedChoiceAnim;

    /// <summary>
    /// Set by SaveStarted and cleared by HideSaveMessage; while set, repeat SaveStarted calls are
    /// ignored and TweenFinished will not close the window.
    /// </summary>
    bool m_saveEventReceived = false; // true if we are actually saving

    public GameObject m_noMap;
    public T_4609CBAE m_noMapTween;

    /// <summary>
    /// HideChoiceMessages empties this list, so it holds at most the node from the latest unlock
    /// announcement.
    /// </summary>
    public List<_169E4A3E._165972D5F.T_F21F6473> m_dialogUnlocked; // list of nodes that have been unlocked to prevent multiple announcements.

    [HideInInspector]
    public List<UITweener> m_longestTweens; // stored references to the longest tweens.

    /// <summary>
    /// Rebuilt in every Awake and played by both MajorChoiceMade and MinorChoiceMade.
    /// </summary>
    public static CriAudioManager.CriPlayParams s_Consequence;
    private List<string> m_episode1LastLevels;

    public T_B6500484() {
        this.m_dialogUnlocked = new List<_169E4A3E._165972D5F.T_F21F6473>();
        this.m_longestTweens = new List<UITweener>();

        // Stored in lower case because SceneUsesChoiceMadeMessaging lowercases the scene name
        // before the lookup.
        List<string> episode1LastLevels = new List<string>();
        episode1LastLevels.Add("e1_s01_a");
        episode1LastLevels.Add("e1_s01_b");
        this.m_episode1LastLevels = episode1LastLevels;
    }

    public bool TopLeftActive {
        get {
            // Uses activeSelf, so a root counts as active even when a parent is hidden.
            return this.m_majorChoice.activeSelf || this.m_minorChoice.activeSelf || this.m_newDialog.activeSelf;
        }
    }

    public override void Awake() {
        base.Awake();
        // ResetWindow runs first so every message root starts hidden before the tweens are
        // examined.
        this.ResetWindow();

        this.m_longestTweens.Clear();
        UITweener longestActivateTween = null;

        // Keeps the intro tween with the largest duration, and ties keep the first found because
        // the test is strictly greater: for 0.5, 1.2 and 0.8 the 1.2 tween wins. This one gets no
        // TweenFinished callback but still joins m_longestTweens, so a close waits while it is
        // enabled and active.
        for (int i = 0; i < this.m_majorChoiceTweens.Length; i++) {
            this.m_majorChoiceTweens[i].EnableTweens(true);
            for (int j = 0; j < this.m_majorChoiceTweens[i].m_tweens.Length; j++) {
                if (longestActivateTween == null || this.m_majorChoiceTweens[i].m_tweens[j].duration > longestActivateTween.duration) {
                    longestActivateTween = this.m_majorChoiceTweens[i].m_tweens[j];
                }
            }
        }
        if (longestActivateTween != null) {
            this.m_longestTweens.Add(longestActivateTween);
        }

        // The outro search starts fresh, so the callback goes on the longest outro tween.
        longestActivateTween = null;
        for (int i = 0; i < this.m_majorChoiceTweenOuts.Length; i++) {
            this.m_majorChoiceTweenOuts[i].EnableTweens(false);
            for (int j = 0; j < this.m_majorChoiceTweenOuts[i].m_tweens.Length; j++) {
                if ((longestActivateTween == null || this.m_majorChoiceTweenOuts[i].m_tweens[j].duration > longestActivateTween.duration)) {
                    longestActivateTween = this.m_majorChoiceTweenOuts[i].m_tweens[j];
                }
            }
        }
        if (longestActivateTween != null) {
            longestActivateTween.AddOnFinished(this.TweenFinished);
            this.m_longestTweens.Add(longestActivateTween);
        }

        longestActivateTween = null;
        for (int i = 0; i < this.m_minorChoiceTweenOuts.Length; i++) {
            this.m_minorChoiceTweenOuts[i].EnableTweens(false);
            for (int j = 0; j < this.m_minorChoiceTweenOuts[i].m_tweens.Length; j++) {
                if ((longestActivateTween == null || this.m_minorChoiceTweenOuts[i].m_tweens[j].duration > longestActivateTween.duration)) {
                    longestActivateTween = this.m_minorChoiceTweenOuts[i].m_tweens[j];
                }
            }
        }
        if (longestActivateTween != null) {
            longestActivateTween.AddOnFinished(this.TweenFinished);
            this.m_longestTweens.Add(longestActivateTween);
        }

        longestActivateTween = null;
        for (int i = 0; i < this.m_newDialogTweens.Length; i++) {
            this.m_newDialogTweens[i].EnableTweens(false);
            for (int j = 0; j < this.m_newDialogTweens[i].m_tweens.Length; j++) {
                if ((longestActivateTween == null || this.m_newDialogTweens[i].m_tweens[j].duration > longestActivateTween.duration)) {
                    longestActivateTween = this.m_newDialogTweens[i].m_tweens[j];
                }
            }
        }
        if (longestActivateTween != null) {
            longestActivateTween.AddOnFinished(this.TweenFinished);
            this.m_longestTweens.Add(longestActivateTween);
        }

        longestActivateTween = null;
        if (this.m_noMapTween != null) {
            this.m_noMapTween.EnableTweens(false);
            // The holder component stays enabled while its individual tweens are disabled.
            this.m_noMapTween.enabled = true;
            for (int j = 0; j < this.m_noMapTween.m_tweens.Length; j++) {
                if ((longestActivateTween == null || this.m_noMapTween.m_tweens[j].duration > longestActivateTween.duration)) {
                    longestActivateTween = this.m_noMapTween.m_tweens[j];
                }
            }
        }
        if (longestActivateTween != null) {
            longestActivateTween.AddOnFinished(this.TweenFinished);
            this.m_longestTweens.Add(longestActivateTween);
        }

        T_B6500484.s_Consequence = new CriAudioManager.CriPlayParams("Consequence", "Global", null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty, null);
    }

    private bool SceneUsesChoiceMadeMessaging() {
        if ((T_A6E913D1.Instance != null) && (T_A6E913D1.Instance.m_levelManager != null)) {
            _15C6DD6D9.T_8BE82202 levelScene = T_A6E913D1.Instance.m_levelManager.GetFirstLoadedScene();
            // Example: a nodeName of Scenes/E1_S01_A.unity becomes e1_s01_a and matches; any other
            // scene, or a missing level manager or scene, returns false.
            if ((levelScene != null) && (this.m_episode1LastLevels.Contains(Path.GetFileNameWithoutExtension(levelScene.nodeName).ToLowerInvariant()))) {
                return true;
            }
        }
        return false;
    }

    public void MajorChoiceStarted() {
        this.HideChoiceMessages();
        // The intro group is reset with true and the outro group with false; MajorChoiceMade later
        // resets the outro with true, and its longest tween's finish calls TweenFinished.
        for (int i = 0; i < this.m_majorChoiceTweens.Length; i++) {
            this.m_majorChoiceTweens[i].ResetTweens(true);
        }
        for (int i = 0; i < this.m_majorChoiceTweenOuts.Length; i++) {
            this.m_majorChoiceTweenOuts[i].ResetTweens(false);
        }

        this.m_majorChoice.SetActive(true);
        if (this.SceneUsesChoiceMadeMessaging()) {
            this.m_majorChoiceMsg.gameObject.SetActive(true);
        }
        this.OpenWindow( false );
    }

    /// <summary>
    /// Does not show the root or open the window itself; it expects MajorChoiceStarted to have done
    /// both.
    /// </summary>
    public void MajorChoiceMade() {
        for (int i = 0; i < this.m_majorChoiceTweens.Length; i++) {
            this.m_majorChoiceTweens[i].EnableTweens(false);
        }
        for (int i = 0; i < this.m_majorChoiceTweenOuts.Length; i++) {
            this.m_majorChoiceTweenOuts[i].ResetTweens(true);
        }

        // The sound plays only when the audio manager singleton exists; the window steps do not
        // depend on it.
        if (CriAudioManager.Singleton) {
            CriAudioManager.Singleton.Play( s_Consequence, 0L, -1f, false );
        }
    }

    public void MinorChoiceMade() {
        this.HideChoiceMessages();
        this.m_minorChoice.SetActive(true);
        if (this.SceneUsesChoiceMadeMessaging()) {
            this.m_minorChoiceMsg.gameObject.SetActive(true);
        }
        for (int i = 0; i < this.m_minorChoiceTweenOuts.Length; i++) {
            this.m_minorChoiceTweenOuts[i].ResetTweens(true);
        }
        if (CriAudioManager.Singleton) {
            CriAudioManager.Singleton.Play( s_Consequence, 0L, -1f, false );
        }

        this.OpenWindow( false );
    }

    public void NewDialogAvailable(string n) {
        if (this.m_dialogUnlocked != null) {
            // HideChoiceMessages empties m_dialogUnlocked before the node is added, so only a
            // repeat of the node announced last is suppressed.
            if (!this.m_dialogUnlocked.Contains(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode)) {
                this.HideChoiceMessages();
                this.m_dialogUnlocked.Add(T_A6E913D1.Instance.m_graphManager.CurrentGraphNode);
                // While traversal is skipping, the node is still recorded but nothing is shown or
                // opened.
                if (!T_A6E913D1.Instance.m_graphManager.TraversalSkipping) {
                    if (this.SceneUsesChoiceMadeMessaging()) {
                        // Both text and textKey are set so no earlier content remains; outside the
                        // listed scenes both are emptied and only the banner and animation appear.
                        this.m_newDialogMsg.text = string.Empty;
                        this.m_newDialogMsg.textKey = "GLOBAL_CODE_NEW_DIALOG_UNLOCKED";
                    }
                    else {
                        this.m_newDialogMsg.text = string.Empty;
                        this.m_newDialogMsg.textKey = string.Empty;
                    }
                    this.m_newDialog.SetActive(true);
                    this.m_learnedChoiceAnim.ResetToBeginning();
                    this.m_learnedChoiceAnim.Play();
                    for (int i = 0; i < this.m_newDialogTweens.Length; i++) {
                        this.m_newDialogTweens[i].ResetTweens(true);
                    }

                    this.OpenWindow( false );
                }
            }
        }
    }

    public void ShowMapNotAvailable() {
        // Calls while the notice is already visible do nothing, so the window is not reopened.
        if (!this.m_noMap.activeInHierarchy) {
            this.HideMapNotAvailable();
            this.m_noMap.SetActive(true);
            this.OpenWindow( false );
        }
    }

    // a save operation began
    public void SaveStarted() {
        // Only the first start of a save is acted on; HideSaveMessage clears the flag and it is
        // set again straight after.
        if (!this.m_saveEventReceived) {
            this.HideSaveMessage();
            this.m_saveEventReceived = true;
            this.m_saving.SetActive(true);
            this.m_savingAnim.ResetToBeginning();
            this.OpenWindow( false );
        }
    }

    // a save operation finished
    public void SaveFinished() {
        if (this.m_saveEventReceived) {
            this.HideSaveMessage();
            // Runs after HideSaveMessage cleared the flag, so TweenFinished does not take its
            // early return and can close the window.
            this.TweenFinished();
        }
    }

    public void Update() {
        // Polled every frame; once the save manager is no longer processing, the save notice is
        // hidden and the window may close.
        if (this.m_saveEventReceived && !T_A6E913D1.Instance.m_saveManager.IsProcessingSaveOperation()) {
            this.SaveFinished();
        }
    }

    public override void _Close() {
        base._Close();
        // Hides every message on close so the next open starts from hidden roots.
        this.ResetWindow();
    }

    public override void ResetWindow() {
        base.ResetWindow();

        this.HideChoiceMessages();
        this.HideSaveMessage();
        this.HideMapNotAvailable();
    }

    private void HideChoiceMessages() {
        this.m_majorChoice.SetActive(false);
        this.m_majorChoiceMsg.gameObject.SetActive(false);
        this.m_minorChoice.SetActive(false);
        this.m_minorChoiceMsg.gameObject.SetActive(false);
        this.m_newDialog.SetActive(false);
        // Clearing here means every path that hides choice messages also resets the
        // unlocked-dialog duplicate check.
        this.m_dialogUnlocked.Clear();
    }

    private void HideSaveMessage() {
        this.m_saving.SetActive(false);
        this.m_saveEventReceived = false;
    }

    private void HideMapNotAvailable() {
        this.m_noMap.gameObject.SetActive(false);
    }

    public void TweenFinished() {
        // During a save the window stays open even when outro tweens end; SaveFinished calls back
        // here once the save is over.
        if (this.m_saveEventReceived) {
            return;
        }
        // Any longest tween still enabled in an active hierarchy is treated as running, so closing
        // waits for a later finish callback.
        for (int i = 0; i < this.m_longestTweens.Count; i++) {
            if (this.m_longestTweens[i].enabled && this.m_longestTweens[i].gameObject.activeInHierarchy) {
                return;
            }
        }

        CloseWindow();
    }
}
