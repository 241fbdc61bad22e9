/// <summary>
/// One track of on/off pulses stored as start, length pairs; Update reports whether a time falls
/// inside a pulse, stepping a pair index forward as time grows, and Initialize rewinds it.
/// </summary>
public class T_B479CAF0
{
    public int m_currentIndex = -1;
    public float m_lastTime;
    public float m_currentVal;
    public System.Collections.Generic.List<float> m_pulses;
    private float m_maxTime;

    public void Initialize()
    {
        if (m_pulses.Count > 1)
        {
            // End of the last pulse, after which the track is off: pulses 1, 0.5, 3, 1 give 4.
            m_maxTime = m_pulses[m_pulses.Count - 2] + m_pulses[m_pulses.Count - 1];
        }

        m_currentIndex = -1;
    }

    public bool Update(float time)
    {
        float val = m_currentVal;
        if (time >= m_maxTime)
        {
            val = 0;
        }
        else
        {
            if (m_currentIndex == -1)
            {
                if (time < m_pulses[0])
                {
                    // Before the first pulse, the previously stored state is returned unchanged.
                    return val == 1f;
                }
                else
                {
                    m_currentIndex =  0;
                    val = 1.0f;
                }
            }

            while (m_currentIndex + 2 < m_pulses.Count && time > m_pulses[m_currentIndex + 2])
            {
                m_currentIndex += 2;
            }

            val = 1f;

            if (time > m_pulses[m_currentIndex] + m_pulses[m_currentIndex + 1])
            {
                val = 0f;
            }
        }

        if (val != m_currentVal)
        {
            m_currentVal = val;
        }
        return m_currentVal == 1f;
    }
}
