using UnityEngine;

/// <summary>
/// A journal page (diary page or character bio) from a UI bundle, filled in order by the text
/// actions of its entry node's traversal.
/// </summary>
public class T_32AFC3D1 : MonoBehaviour
{
	public T_A243E23D[] m_labels;
	public bool m_bioPage = false;

	_15C6DD6D9.T_BA92A050 m_data;
	int m_curTextChooser = 0;
	private bool m_initialized;

	public _15C6DD6D9.T_BA92A050 Data
	{
		get { return m_data; }
	}

	public bool Initialized
	{
		get { return m_initialized; }
	}

	public void Setup(_15C6DD6D9.T_BA92A050 data)
	{
		m_data = data;
		// Labels are blanked only when the page is not yet filled, so a filled page keeps its text
		// across Setup calls.
		if (!m_initialized)
		{
			for (int i = 0; i < m_labels.Length; ++i)
			{
				if (m_labels[i] != null)
				{
					m_labels[i].text = string.Empty;
					m_labels[i].textKey = string.Empty;
				}
			}
		}
	}

	public void TextTriggered(string text, string textKey)
	{
		// Texts beyond the label count are ignored.
		if (m_curTextChooser < m_labels.Length)
		{
			m_labels[m_curTextChooser].text = text;
			m_labels[m_curTextChooser].textKey = textKey;
			++m_curTextChooser;
		}

		// The page counts as initialized once every label has been filled; ResetPage lets it fill
		// again.
		if (m_curTextChooser == m_labels.Length)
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
