/*
 * Holds one credit entry and fills its labels from animation events. Setup stores the entry and
 * blanks the labels while the page is not yet initialized. TextTriggered then fills one label per
 * call in array order, and ResetPage rewinds so the next pass starts at the first label again.
 */
using UnityEngine;

public class MainMenuCredits : MonoBehaviour
{
    public T_A243E23D[] m_labels;
    public bool m_bioPage = false;

    T_6025074F.Credit m_credit;
    int m_curTextChooser = 0;
    private bool m_initialized;

    public T_6025074F.Credit Data
    {
        get { return m_credit; }
    }

    public bool Initialized
    {
        get { return m_initialized; }
    }

    //Public Functions
    public void Setup(T_6025074F.Credit credit)
    {
        m_credit = credit;
        // Once initialized, labels keep their text across Setup calls.
        if(!m_initialized)
        {
            for(int i = 0; i < m_labels.Length; ++i)
            {
                if(m_labels[i] != null)
                {
                    m_labels[i].text = string.Empty;
                    m_labels[i].textKey = string.Empty;
                }
            }
        }
    }

    //Called from animation
    public void TextTriggered(string text, string textKey)
    {
        // Calls made after every label is filled are ignored. Initialized turns true on the call
        // that fills the last label.
        if(m_curTextChooser < m_labels.Length)
        {
            m_labels[m_curTextChooser].text = text;
            m_labels[m_curTextChooser].textKey = textKey;
            ++m_curTextChooser;
        }

        if(m_curTextChooser == m_labels.Length)
        {
            m_initialized = true;
        }
    }

    public void ResetPage()
    {
        m_initialized = false;
        m_curTextChooser = 0;
    }
}
