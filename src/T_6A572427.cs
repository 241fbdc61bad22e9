/*
 * Sets an audio volume from "toggle" events of the form "audiovolume <cue> <volume>". Start
 * subscribes the handler, creates the shared space separator array and looks for a CriAudioEmitter
 * on this object or a parent. With an emitter, only an event naming that emitter's cue changes it,
 * and the volume is clamped to 0..1. Without one, the object is deactivated, and a later event
 * sets the named sound on CriAudioManager's singleton, unclamped.
 */
using System;
using System.Globalization;
using UnityEngine;
using _1A25B0A83;
public class T_6A572427 : MonoBehaviour
{
    // Var(s)
    private const string AudioVolumeEventName = "audiovolume";
    private CriAudioEmitter m_emitter;
    // Start
    private void Start()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RegisterCallback("toggle", new T_4E03EF4E.EventCallback(OnToggleEvent));
        }
        if (s_separators == null)
        {
            s_separators = new string[]
            {
                " "
            };
        }
        m_emitter = base.transform.GetComponentInParent<CriAudioEmitter>();
        if (m_emitter == null)
        {
            base.gameObject.SetActive(false);
            T_EF48DC26.ErrorMsg("No emitter was found on or above this gameobject: " + base.name);
        }
    }
    // OnDestroy
    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RemoveCallback("toggle", new T_4E03EF4E.EventCallback(OnToggleEvent));
        }
    }
    // OnToggleEvent
    private void OnToggleEvent(string eventArgs)
    {
        string[] array = eventArgs.Split(s_separators, StringSplitOptions.RemoveEmptyEntries);
        // At least three space-separated tokens are needed, and extra ones are ignored. Runs of
        // spaces are collapsed, so "audiovolume  Music 0.5" gives ["audiovolume", "Music", "0.5"].
        if (array.Length > 2 && array[0].Equals("audiovolume", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(array[1]))
        {
            if (m_emitter != null)
            {
                float num = 0f;
                // Invariant culture means "0.5" parses whatever the locale, while "0,5" fails and
                // skips the change.
                bool flag = float.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out num);
                if (flag && array[1].Equals(m_emitter.m_cueName, StringComparison.OrdinalIgnoreCase))
                {
                    // For example, 1.7 becomes 1 and -0.2 becomes 0.
                    m_emitter.setEmitterVolume(Mathf.Clamp(num, 0f, 1f));
                }
            }
            else
            {
                float num2 = 0f;
                bool flag2 = float.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out num2);
                if (flag2 && CriAudioManager.Singleton)
                {
                    CriAudioManager.Singleton.SetSoundVolume(array[1], num2);
                }
            }
        }
    }
    // Variables
    private static string[] s_separators;
}
