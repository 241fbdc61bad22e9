/*
 * Switches this object's Light between the culling masks in m_maskSets. A "lightcullingmask" event
 * picks a mask by index, either for every instance or only for those whose m_setName matches, and
 * a change to free-roam mode applies m_freeroamDefaultIndex. Start subscribes both handlers and
 * OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
public class T_FBE6A913 : MonoBehaviour
{
    // Var(s)
    private const string CullingMaskEventName = "lightcullingmask";
    public List<LayerMask> m_maskSets;
    public string m_setName;
    /// <summary>
    /// Out of range, including negative, turns off the free-roam reset.
    /// </summary>
    public int m_freeroamDefaultIndex;
    private Light m_light;
    private string[] m_separators = new string[]
    {
        " "
    };
    // Start
    private void Start()
    {
        m_light = GetComponent<Light>();
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_eventManager != null)
            {
                T_A6E913D1.Instance.m_eventManager.RegisterCallback("lightcullingmask", new T_4E03EF4E.EventCallback(OnCullingMaskEvent));
            }
            if (T_A6E913D1.Instance.m_gameModeManager != null)
            {
                T_A6E913D1.Instance.m_gameModeManager.RegisterOnModeChanged(new Action<eGameMode, eGameMode>(OnGameModeChanged));
            }
        }
    }
    // OnDestroy
    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null)
        {
            if (T_A6E913D1.Instance.m_eventManager != null)
            {
                T_A6E913D1.Instance.m_eventManager.RemoveCallback("lightcullingmask", new T_4E03EF4E.EventCallback(OnCullingMaskEvent));
            }
            if (T_A6E913D1.Instance.m_gameModeManager != null)
            {
                T_A6E913D1.Instance.m_gameModeManager.UnregisterOnModeChanged(new Action<eGameMode, eGameMode>(OnGameModeChanged));
            }
        }
    }
    // OnCullingMaskEvent
    private void OnCullingMaskEvent(string eventArgs)
    {
        if (m_maskSets != null && m_light != null)
        {
            // Index starts at -1, so a null argument or a wrong token count changes nothing.
            int index = -1;
            string text = string.Empty;
            if (eventArgs != null)
            {
                string[] array = eventArgs.Split(m_separators, StringSplitOptions.RemoveEmptyEntries);
                // "2" applies set 2 on every instance; "Interior 1" applies set 1 only where
                // m_setName is "Interior", compared case-sensitively below.
                if (array.Length == 1)
                {
                    // A failed parse sets index to 0, so "x" selects the first mask.
                    int.TryParse(array[0].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out index);
                }
                else if (array.Length == 2)
                {
                    text = array[0].Trim();
                    int.TryParse(array[1].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out index);
                }
            }
            // An empty name means the event named no set, so it matches all instances.
            if (text == string.Empty || text == m_setName)
            {
                if (index >= 0 && index < m_maskSets.Count)
                {
                    // LayerMask converts to its int value here; an out-of-range index is ignored.
                    m_light.cullingMask = m_maskSets[index];
                }
            }
        }
    }
    // OnGameModeChanged
    private void OnGameModeChanged(eGameMode newMode, eGameMode previousMode)
    {
        // previousMode is not used; only entering free roam matters.
        if (m_light != null && newMode == eGameMode.kFreeRoam && m_maskSets != null && m_freeroamDefaultIndex >= 0 && m_freeroamDefaultIndex < m_maskSets.Count)
        {
            m_light.cullingMask = m_maskSets[m_freeroamDefaultIndex];
        }
    }
}
