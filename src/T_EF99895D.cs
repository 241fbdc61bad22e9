using UnityEngine;

/// <summary>
/// A pooled contact row of the SMS lists: the contact's name (its localization key, which also
/// identifies the contact) and its count of unread messages.
/// </summary>
public class T_EF99895D : T_C714B4A0
{
	public T_9E2FDFCF m_button;
	public T_A243E23D m_name;
	public T_A243E23D m_unreadCount;

	[System.NonSerialized]
	public int m_index = -1;

	public void Setup(string contactName, int unread)
	{
		m_name.text = contactName;
		m_name.textKey = contactName;
		// The count shows only while there is something unread.
		m_unreadCount.text = unread.ToString();
		m_unreadCount.gameObject.SetActive(unread > 0);
	}
}
