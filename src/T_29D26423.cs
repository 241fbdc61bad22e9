/*
 * Flips the Light on this GameObject whenever the shared event manager raises "toggle" with the
 * argument "lights". Each state it sets is reported to CheckpointEventLogger together with
 * LightRuntimeChangeCB. Start registers the callback and logs the starting state, and OnDestroy
 * unregisters it and removes this object's logs.
 */
using System;
using UnityEngine;
public class T_29D26423 : MonoBehaviour
{
    // Var(s)
    private const string LightsEventName = "lights";
    private Light m_light;
    // Start
    private void Start()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RegisterCallback("toggle", new T_4E03EF4E.EventCallback(OnToggleEvent));
        }
        m_light = gameObject.GetComponent<Light>();
        if (m_light != null)
        {
            // States are logged as 1 for on and 0 for off, the encoding LightRuntimeChangeCB reads
            // back.
            CheckpointEventLogger.LogEvent(gameObject, new Action<int>(LightRuntimeChangeCB), m_light.enabled ? 1 : 0, null);
        }
    }
    // OnDestroy
    private void OnDestroy()
    {
        if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_eventManager != null)
        {
            T_A6E913D1.Instance.m_eventManager.RemoveCallback("toggle", new T_4E03EF4E.EventCallback(OnToggleEvent));
        }
        CheckpointEventLogger.TryRemoveEventLogs(gameObject);
    }
    // OnToggleEvent
    private void OnToggleEvent(string eventArgs)
    {
        // Whitespace is trimmed and case is ignored below, so " Lights " toggles too.
        eventArgs = eventArgs.Trim();
        if (m_light != null && eventArgs.Equals("lights", StringComparison.OrdinalIgnoreCase))
        {
            m_light.enabled = !m_light.enabled;
            CheckpointEventLogger.LogEvent(gameObject, new Action<int>(LightRuntimeChangeCB), m_light.enabled ? 1 : 0, null);
        }
    }
    // LightRuntimeChangeCB
    public void LightRuntimeChangeCB(int value)
    {
        if (m_light != null)
        {
            m_light.enabled = (value == 1);
        }
    }
}
