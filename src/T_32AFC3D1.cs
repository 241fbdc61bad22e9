using UnityEngine;

/// <summary>
/// A journal page (diary page or character bio) from a UI bundle. Its entry node fills it: once
/// reset, the text actions of the node's traversal arrive through TextTriggered and go into the
/// page's labels in order.
/// </summary>
public class T_32AFC3D1 : MonoBehaviour
{
	public bool m_bioPage = false;
	public T_A243E23D[] m_labels = new T_A243E23D[0];

	private _15C6DD6D9.T_BA92A050 m_data;
	private bool m_initialized = false;
	private int m_nextLabel = 0;

	public _15C6DD6D9.T_BA92A050 Data
	{
		get { return m_data; }
	}

	/// <summary>
	/// True once the page has been reset for its node's texts.
	/// </summary>
	public bool Initialized
	{
		get { return m_initialized; }
	}

	public void Setup(_15C6DD6D9.T_BA92A050 data)
	{
		m_data = data;
		m_initialized = false;
	}

	/// <summary>
	/// Empties the labels so the node's texts fill the page from its first label.
	/// </summary>
	public void ResetPage()
	{
		m_initialized = true;
		m_nextLabel = 0;
		for (int i = 0; i < m_labels.Length; i++)
		{
			m_labels[i].textKey = string.Empty;
			m_labels[i].text = string.Empty;
		}
	}

	/// <summary>
	/// Shows a text of the page's node in the next label; texts beyond the last label are dropped.
	/// </summary>
	public void TextTriggered(string text, string localizationKey)
	{
		if (m_nextLabel >= m_labels.Length)
		{
			return;
		}
		T_A243E23D label = m_labels[m_nextLabel++];
		label.text = text;
		label.textKey = localizationKey;
	}
}
