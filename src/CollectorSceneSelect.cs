/*
 * Presents one scene entry in the collector scene list. Setup fills the entry's image, name label
 * and graffiti progress from a JALVEVIA.T_D81BBCF4 record and shows the object, and ClearData
 * empties and hides it. Highlight passes selection on to m_window.m_sceneSelect and drives
 * m_selectionTweens, which Awake first disables and resets. Chosen opens a popup: an unavailable
 * notice when the record cannot load, otherwise a confirmation whose accept path ends in
 * CollectorModeConfirmed, which redirects STORY_PATH, sets collector mode, may clear a checkpoint
 * and switches level. Chosen reads currentData directly, so Setup must have run first.
 */
using UnityEngine;
using System;

public class CollectorSceneSelect : T_9E2FDFCF
{
    public UITexture m_locationImage;
    public GameObject m_graffiti;
    public UILabel m_graffitiProgress;
    public EpisodeSelectWindow m_window;

    /// <summary>
    /// Selection effect for this entry; Highlight sets each tween's direction from the current
    /// Selected state.
    /// </summary>
    public T_4609CBAE[] m_selectionTweens;

    private JALVEVIA.T_D81BBCF4 currentData;

    public JALVEVIA.T_D81BBCF4 CurrentData
    {
        get { return currentData; }
    }

    public override void Awake()
    {
        base.Awake();

        for (int i = 0; i < m_selectionTweens.Length; i++)
        {
            // Tweens are disabled before Highlight first drives them, so an entry that was never
            // highlighted shows no selection effect.
            m_selectionTweens[i].EnableTweens(false);
            // Ensure forward movement.
            m_selectionTweens[i].m_playForward = true;
            // Start tweens from 'off' state.
            m_selectionTweens[i].ResetTweens(false);
        }
    }

    // Sets the data for the object.
    public void Setup(JALVEVIA.T_D81BBCF4 _data)
    {
        currentData = _data;

        SetTexture(currentData.keyArtTexture);

        m_label.text = currentData.nameKey;
		m_label.textKey = currentData.nameKey;
        // The graffiti icon shows only when the scene has at least one graffiti, but the progress
        // label is always written. For example, 2 completed of 5 gives "2/5", and 0 graffiti gives
        // "0/0" behind a hidden icon.
        m_graffiti.gameObject.SetActive(currentData.graffitis.Count > 0);
        m_graffitiProgress.text = currentData.NumCompletedGraffiti() + "/" + currentData.graffitis.Count;

        this.gameObject.SetActive(true);
    }

    public void SetTexture(Texture _keyArtTexture)
    {
        m_locationImage.mainTexture = currentData.keyArtTexture;
    }

    public override void Highlight(bool _value, bool _fromSetup = false, bool _fromController = false)
    {
        // Selected is read after the base call, so it reflects the state that base.Highlight has
        // just applied.
        base.Highlight(_value, _fromSetup, _fromController);
        if (Selected)
        {
            m_window.m_sceneSelect.SceneHighlighted(this, _fromController);
        }

        for (int i = 0; i < m_selectionTweens.Length; i++)
        {
            // m_playForward is true only for a selected entry outside setup. During setup,
            // ResetTweens gets false, which is the same call Awake makes.
            m_selectionTweens[i].m_playForward = Selected && !_fromSetup;
            m_selectionTweens[i].ResetTweens(!_fromSetup);
        }
    }

    public override void Chosen()
    {
        // A missing loadLevel and one whose CanLoad returns false both lead to the unavailable
        // popup. That popup has only a confirm button and no callback.
        if (currentData.loadLevel == null || currentData.loadLevel.CanLoad() == false)
        {
            // T_A7F32A9D.s_useLocalization chooses between string-table keys and literal English
            // text; both branches build the same popup layout.
            if (T_A7F32A9D.s_useLocalization)
            {
                T_7240AD8F.Singleton.EnableLocalizedPopup(
                                  "SCENE_CODE_UNAVAILABLE",
                                  "SCENE_CODE_UNAVAILABLEMSG",
                                  "GLOBAL_CODE_OKAY",
                                  null,
                                  eGameInput.kMenuSelect);
            }
            else
            {
                T_7240AD8F.Singleton.EnablePopup(
                                  "Scene Unavailable",
                                  "This scene is not available yet.",
                                  "Okay",
                                  null,
                                  eGameInput.kMenuSelect);
            }
        }
        else
        {
            if (T_A7F32A9D.s_useLocalization)
            {
                // Accepting runs CollectorModePopupAccepted. Cancel passes a null callback, so
                // nothing else happens.
                T_7240AD8F.Singleton.EnableLocalizedPopup(
                                  "SCENE_CODE_COLLECTIBLE",
                                  "SCENE_CODE_COLLECTIBLEMSG",
                                  "GLOBAL_CODE_CONFIRM",
                                  "GLOBAL_CODE_CANCEL",
                                  CollectorModePopupAccepted,
                                  null,
                                  eGameInput.kMenuSelect,
                                  eGameInput.kMenuBack);
            }
            else
            {
                T_7240AD8F.Singleton.EnablePopup(
                                  "Collector Mode",
                                  "The choices made in Collector Mode will not be taken into account when you resume your current progression.  Only the state of graffiti will be saved.  Would you like to continue?",
                                  "Continue",
                                  "Cancel",
                                  CollectorModePopupAccepted,
                                  null,
                                  eGameInput.kMenuSelect,
                                  eGameInput.kMenuBack);
            }
        }
    }

    public void CollectorModePopupAccepted()
    {
        // When debug options are allowed, the flag passed on is the inverse of
        // m_window.m_debugCollectorsMode, so setting that toggle to true starts the scene outside
        // collector mode. Otherwise collector mode is always turned on.
        if (T_A6E913D1.Instance.IsAllowDebugOptions())
        {
            CollectorModeConfirmed(!m_window.m_debugCollectorsMode);
        }
        else
        {
            CollectorModeConfirmed();
        }
    }

    public void CollectorModeConfirmed(bool _set = true)
    {
        // Nothing happens after ClearData, because currentData is then null.
        if (currentData != null)
        {
            // STORY_PATH is redirected before the loadability check. For example, nodeName
            // "Scene01" maps it to streamingAssetsPath + "/Prototype/Scene01".
            StringTable.Core.FileManager.ReplaceRegisteredBaseFolder("STORY_PATH", Application.streamingAssetsPath + "/Prototype/" + currentData.nodeName);

            if (currentData.loadLevel != null && currentData.loadLevel.CanLoad() == true)
            {
                m_window.CloseWindow();
                T_E7B3064D.Singleton.CloseWindow("MainMenuWindow");

                T_A6E913D1.Instance.m_gameModeManager.collectableMode = _set;

                // Outside collector mode, if the save model's current checkpoint scene differs
                // from this node (the name compare ignores case), that checkpoint is cleared. The
                // E4-specific slot is used when the model reports IsInE4.
                if (_set == false)
                {
                    GameStateModel model = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
                    if (model != null && currentData.nodeName.Equals(model.GetCurrentCheckpointScene(false), StringComparison.OrdinalIgnoreCase) == false)
                    {
                        if (model.IsInE4())
                        {
                            model.SetE4CurrentCheckpoint(null);
                        }
                        else
                        {
                            model.SetCurrentCheckpoint(null);
                        }
                    }
                }

                T_A6E913D1.Instance.m_gameDataManager.currentScene = currentData;

                // A checkpoint is loaded only when the current model holds one for this node;
                // otherwise the level switch goes ahead without one.
                if (T_A6E913D1.Instance.m_gameStateManager.CurrentModelHasCheckpoint(currentData.nodeName) == true)
                {
                    T_A6E913D1.Instance.m_gameStateManager.LoadSceneCheckpoint(currentData.nodeName);
                }

                // The completion callback sets the user presence to the playing-level entry.
                T_A6E913D1.Instance.m_levelManager.SwitchToLevel(currentData.loadLevel, true, () =>
                {
                    T_745393DF.SetCurrentUserPresence(T_745393DF.eUserPresenceEntries.PlayingLevelString);
                }, false);
            }
        }
    }

    public void ClearData()
    {
        // Reverses Setup: drops the record, blanks the image and labels, then hides the object.
        currentData = null;
        m_locationImage.mainTexture = null;
        m_label.text = string.Empty;
        m_graffitiProgress.text = string.Empty;
        this.gameObject.SetActive(false);
    }
}
