/*
 * Shows one of several materials on a mesh according to a named game-state variable, with optional
 * position offsets for each image. Start hides the renderer and reads a saved index either from
 * the current model, counted from one, or from the float store, counted from zero. It displays
 * that image, logs a checkpoint entry and subscribes PlaceGraffiti to value changes; OnDestroy
 * unsubscribes. PlaceGraffiti reacts only to the matching variable and passes a zero-based index
 * to UpdateGraffitiFromIndex, which swaps the material, moves the object and updates notification,
 * counter and achievement state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class T_DD71DED9 : MonoBehaviour
{
    [SerializeField]
    [HideInInspector]
    public int optionCount = 0;

    // graffiti images 
    public List<Material> graffitiImages;

    // graffiti position offset (if the graffiti is object is high up, show him lower)
    [HideInInspector]
    public List<Vector3> m_graffitiOffsets;

    /// <summary>
    /// Local position captured in Start; each offset is added to it rather than to the current
    /// position, so repeated changes do not drift.
    /// </summary>
    [HideInInspector]
    public Vector3 m_basePosition;

    /// <summary>
    /// Matched case-insensitively against changed variable names, and upper-cased with the
    /// invariant culture as the float-store key.
    /// </summary>
    public string variableName = string.Empty;

    [HideInInspector]
    public bool m_preview = false;

    private Transform m_transform;
    private MeshRenderer m_meshRenderer;

    // if yes, we will first see if there is a previous visited boundary save:
    // If there is, we take graffiti index from this save
    // Else, we take graffiti index  from current progress
    public bool m_usePreviousSaveForGraffitiAtStart = false;
    /// <summary>
    /// Suppresses the alert notification in UpdateGraffitiFromIndex.
    /// </summary>
    public bool m_hideNotification = false;
    /// <summary>
    /// When set, an index with no material still shows the notification and updates the counter and
    /// achievement.
    /// </summary>
    public bool m_isNotMaterialHandler = false;
    public bool m_sendAnalytic = true;

    void Start()
    {
        m_basePosition = transform.localPosition;
        m_transform = transform;
        // Ensures a renderer exists so later material assignments have a target; it stays hidden
        // until an image is chosen.
        m_meshRenderer = m_transform.GetComponent<MeshRenderer>();
        if (m_meshRenderer == null)
            m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
        m_meshRenderer.enabled = false;
        int graffitiNumber = -1;
        if (m_usePreviousSaveForGraffitiAtStart)
        {
            graffitiNumber = GetGraffitiIndex();
            // Saved values here count from one, and ActivateSavedGraffiti subtracts one, so a
            // saved 2 shows graffitiImages[1].
            if (graffitiNumber >= 1 && graffitiNumber <= 3)
            {
                ActivateSavedGraffiti(graffitiNumber);
            }
        }
        else
        {
            if (T_A6E913D1.Instance != null)
            {
                graffitiNumber = (int)T_A6E913D1.Instance.m_gameStateManager.GetFloatValue(variableName.ToUpper(CultureInfo.InvariantCulture), -1);

                // The float store holds zero-based indexes and defaults to -1, meaning no image.
                if (graffitiNumber >= 0 && graffitiNumber <= 2)
                {
                    ActivateSavedGraffiti(graffitiNumber);
                }
            }
        }

        if (T_A6E913D1.Instance != null)
        {
            if (m_usePreviousSaveForGraffitiAtStart)
                CheckpointEventLogger.LogEvent(this.gameObject, UpdateGraffitiFromIndex, graffitiNumber - 1, this.gameObject.name + variableName); // if we're using previous save, we set our value as one less than we have in lvl data
            else
                CheckpointEventLogger.LogEvent(this.gameObject, UpdateGraffitiFromIndex, graffitiNumber, this.gameObject.name + variableName);


            if (CheckpointEventLogger.s_currentEntryValues.Count > 0)
                CheckpointEventLogger.PerformCheckpoint();
        }

        if (T_A6E913D1.Instance != null)
            T_A6E913D1.Instance.m_gameStateManager.OnValueChange += PlaceGraffiti;
    }

    void OnDestroy()
    {
        if (T_A6E913D1.Instance != null)
        {
            T_A6E913D1.Instance.m_gameStateManager.OnValueChange -= PlaceGraffiti;
        }
    }

    /// <summary>
    /// Index meaning depends on m_usePreviousSaveForGraffitiAtStart: one-based when true,
    /// zero-based otherwise. Both bounds are checked before indexing.
    /// </summary>
    public void ActivateSavedGraffiti(int currentGraffitiIndex)
    {
        Material currentGraffitiImage = null;

        if (m_usePreviousSaveForGraffitiAtStart)
        {
            if (currentGraffitiIndex - 1 >= 0 && graffitiImages != null && graffitiImages.Count > currentGraffitiIndex - 1)
            {
                currentGraffitiImage = graffitiImages[currentGraffitiIndex - 1];
            }
        }
        else
        {
            if (currentGraffitiIndex >= 0 && graffitiImages != null && graffitiImages.Count > currentGraffitiIndex)
            {
                currentGraffitiImage = graffitiImages[currentGraffitiIndex];
            }
        }

        // An out-of-range index leaves the renderer hidden and the position unchanged.
        if (currentGraffitiImage != null)
        {
            m_meshRenderer.material = currentGraffitiImage;
            m_meshRenderer.enabled = true;
            // Offset lookup uses the zero-based image index in both modes.
            ChangePositionWithOffset(m_usePreviousSaveForGraffitiAtStart ? currentGraffitiIndex - 1 : currentGraffitiIndex);
        }
    }

    public void PlaceGraffiti(Core.StoryData.StoryValue gameStateModel)
    {
        GameStateVariableModel gameStateVariable = gameStateModel as GameStateVariableModel;
        // Change notifications for other kinds of value are ignored.
        if (gameStateVariable == null) return;

        int currentGraffitiIndex = 1;
        if (string.Compare(gameStateVariable.Name(), variableName, true) == 0)
        {
            // The variable's value counts from one: value 3 selects index 2, and value 0 gives -1,
            // which hides the renderer.
            currentGraffitiIndex = gameStateVariable.currentValue - 1;
            if (GameStateModel.c_E4PHOTOS.Contains(variableName.ToLowerInvariant()))
            {
                GameStateModel.s_changedPhotoVariable = true;
            }
        }
        else { return; }

        CheckpointEventLogger.LogEvent(this.gameObject, UpdateGraffitiFromIndex, currentGraffitiIndex, null);
        // Stores the zero-based index, which Start reads back when not using the previous save.
        T_A6E913D1.Instance.m_gameStateManager.SetFloatValue(variableName.ToUpper(CultureInfo.InvariantCulture), currentGraffitiIndex);

        UpdateGraffitiFromIndex(currentGraffitiIndex, gameStateVariable);

        // The model is saved immediately only in collectable mode.
        if (T_A6E913D1.Instance.m_gameModeManager.collectableMode)
        {
            T_A6E913D1.Instance.m_gameStateManager.SaveCurrentModel(true);
        }
    }

    /// <summary>
    /// One-argument overload handed to the checkpoint logger; without a variable, no counter or
    /// achievement is touched.
    /// </summary>
    public void UpdateGraffitiFromIndex(int newIndex)
    {
        UpdateGraffitiFromIndex(newIndex, null);
    }

    private void UpdateGraffitiFromIndex(int newIndex, GameStateVariableModel gameStateVariable)
    {
        if (newIndex >= 0)
        {
            Material currentGraffitiImage;

            // An index past the end of the list gives no material, and m_isNotMaterialHandler
            // decides what happens then.
            if (newIndex < graffitiImages.Count)
                currentGraffitiImage = graffitiImages[newIndex];
            else
                currentGraffitiImage = null;


            if (currentGraffitiImage != null)
            {
                m_meshRenderer.material = currentGraffitiImage;

                m_meshRenderer.enabled = true;
                if (!m_hideNotification)
                    T_A6E913D1.Instance.m_dawnUI.ShowmGraffitiAlertNotification();
                ChangePositionWithOffset(newIndex);

                // Runs only for variables that have a matching achievement; it bumps the
                // per-boundary count and the stored graffiti counter, then reports progress.
                if (gameStateVariable != null && T_FE49EC5B.AchievementExists(gameStateVariable.Name().ToUpper()))
                {
                    T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().m_graffitiSinceLastBoundary++;
                    float graffitiCount = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tgraffiti", 0);
                    T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_Tgraffiti", 1 + graffitiCount);
                    if (m_sendAnalytic)
                        AnalyticsOnlineSuite.LogGraffiti(gameStateVariable.Name());
                    T_FE49EC5B.SetAchievementProgress(gameStateVariable.Name().ToUpper());
                }
            }
            else
            {
                if (m_isNotMaterialHandler)
                {
                    if (!m_hideNotification)
                        T_A6E913D1.Instance.m_dawnUI.ShowmGraffitiAlertNotification();

                    if (gameStateVariable != null && T_FE49EC5B.AchievementExists(gameStateVariable.Name().ToUpper()))
                    {
                        T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().m_graffitiSinceLastBoundary++;
                        float graffitiCount = T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("i32_Tgraffiti", 0);
                        T_A6E913D1.Instance.m_gameStateManager.SetFloatValue("i32_Tgraffiti", 1 + graffitiCount);
                        if (m_sendAnalytic)
                            AnalyticsOnlineSuite.LogGraffiti(gameStateVariable.Name());
                        T_FE49EC5B.SetAchievementProgress(gameStateVariable.Name().ToUpper());
                    }
                }
            }
        }
        else
        {
            // A negative index hides the image but leaves the position as it was.
            m_meshRenderer.enabled = false;
        }
    }

    private void ChangePositionWithOffset(int indexOfGraffitiImage)
    {
        // A zero offset does not move the object, so it keeps any offset position set earlier
        // instead of returning to the base.
        if (m_graffitiOffsets != null && indexOfGraffitiImage >= 0 && m_graffitiOffsets.Count > indexOfGraffitiImage && m_graffitiOffsets[indexOfGraffitiImage] != Vector3.zero)
            transform.localPosition = m_basePosition + m_graffitiOffsets[indexOfGraffitiImage];
    }

    public int GetGraffitiIndex()
    {
        // Returns -1 without an instance; otherwise reads the model using variableName exactly as
        // written.
        if (T_A6E913D1.Instance == null) { return -1; }
        return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(variableName);
    }
}
