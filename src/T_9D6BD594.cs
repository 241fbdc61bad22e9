/*
 * Blends the spatial blend of the CriAudioEmitter on or above this object toward a target over a
 * duration, started by "spatialblend" events of the form "<cue> <duration> <target>". Elapsed time
 * comes from the main timeline's change callbacks rather than from frame time, so the blend
 * follows timeline playback, and Update only turns that time into a value. The component is
 * disabled at Start and between blends, so Update runs only while a blend is active.
 */
using System;
using System.Globalization;
using UnityEngine;
using _1A25B0A83;
public class T_9D6BD594 : MonoBehaviour
{
    // Var(s)
    private const string SpatialBlendEventName = "spatialblend";
    private CriAudioEmitter m_emitter;
    private float m_startBlend;
    private float m_targetBlend;
    private float m_elapsedTime;
    private float m_duration;
    private bool m_isBlending;
    private T_156BDACC m_timeline;
    // Start
    private void Start()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RegisterCallback("spatialblend", new T_4E03EF4E.EventCallback(OnSpatialBlendEvent));
        }
        m_timeline = T_14474339.GetTimeline(null);
        if (m_timeline != null)
        {
            m_timeline.RegisterForTimeChange(new T_156BDACC.TimeChangedFunc(TimeChanged), null);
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
            T_EF48DC26.ErrorMsg("No emitter was found on or above this gameobject: " + base.name);
            // Destroy takes effect after this frame, so the next line still runs, and OnDestroy
            // later unregisters both callbacks.
            UnityEngine.Object.Destroy(this);
        }
        enabled = false;
    }
    // OnDestroy
    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RemoveCallback(SpatialBlendEventName, new T_4E03EF4E.EventCallback(OnSpatialBlendEvent));
        }
        if (m_timeline != null)
        {
            m_timeline.UnregisterForTimeChange(new T_156BDACC.TimeChangedFunc(TimeChanged), null);
        }
    }
    // TimeChanged
    public void TimeChanged(T_156BDACC.TimelineInfo info)
    {
        if (m_isBlending && info.IsMainTimeline())
        {
            // A backward jump of the timeline gives a negative delta and moves the blend back.
            m_elapsedTime += info.CurrentTime - info.PreviousTime;
        }
    }
    // Update
    private void Update()
    {
        if (m_isBlending && m_emitter != null)
        {
            // With a duration of 2, the blend ends once elapsed time passes 2 and snaps to the
            // exact target.
            if (m_elapsedTime / m_duration > 1f)
            {
                m_emitter.m_spatialBlend = m_targetBlend;
                m_isBlending = false;
                enabled = false;
                return;
            }
            // A start of 0, a target of 1, a duration of 4 and an elapsed time of 1 give 0.25.
            m_emitter.m_spatialBlend = Mathf.Lerp(m_startBlend, m_targetBlend, m_elapsedTime / m_duration);
        }
    }
    // OnSpatialBlendEvent
    private void OnSpatialBlendEvent(string eventArgs)
    {
        string[] array = eventArgs.Split(s_separators, StringSplitOptions.RemoveEmptyEntries);
        if (array.Length > 2 && array[0].Equals(m_emitter.m_cueName, StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(array[1]) && m_emitter != null)
        {
            // An invalid or non-positive duration leaves the current blend running with its old
            // values.
            // The duration is read from the second token.
            float duration;
            bool flag = float.TryParse(array[1], NumberStyles.Float, CultureInfo.InvariantCulture, out duration);
            if (flag && duration > 0f)
            {
                m_duration = duration;
                m_elapsedTime = 0f;
                // Starting from the emitter's present value lets a new event take over a running
                // blend without a jump.
                m_startBlend = m_emitter.m_spatialBlend;
                // If the target fails to parse, TryParse leaves m_targetBlend at 0 and the blend
                // still starts.
                flag = float.TryParse(array[2], NumberStyles.Float, CultureInfo.InvariantCulture, out m_targetBlend);
                m_isBlending = true;
                enabled = true;
            }
        }
    }
    // Variables
    private static string[] s_separators;
}
