/// <summary>
/// Switches a group of light fixtures together; SetEnabled acts only when the requested state
/// differs from the last one, and since that starts false, a first call with false does nothing.
/// </summary>
[UnityEngine.ExecuteInEditMode]
public class T_96B990D4 : UnityEngine.MonoBehaviour
{
    public T_64ABAC5C[] m_lights;

    private bool m_enabled;

    public void SetEnabled(bool isEnabled)
    {
        if (isEnabled == m_enabled)
        {
            return;
        }

        m_enabled = isEnabled;

        for (int i = 0; i < m_lights.Length; ++i)
        {
            if (m_lights[i] != null)
            {
                if (isEnabled)
                {
                    m_lights[i].TurnOn();
                }
                else
                {
                    m_lights[i].TurnOff();
                }
            }
        }
    }
}
