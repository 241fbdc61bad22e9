/*
 * Defines a tab button with fixed select and pulse tween values. Setup unlocks it, and Lock hides
 * its image and label, disables it and clears it.
 */
using UnityEngine;

public class T_72D90E56 : T_9E0B6053
{
	public override float SelectTweenTo
	{
		get
		{
			return 1.1f;
		}
	}

	public override float PulseTweenTo
	{
		get
		{
			return 1.14f;
		}
	}

	public override float PulseTweenDuration
	{
		get
		{
			return 0.45f;
		}
	}

	public void Setup(bool unread)
	{
		m_image.gameObject.SetActive(true);
		m_locked.SetActive(false);
		base.enabled = true;
		if (m_unread != null)
		{
			m_unread.gameObject.SetActive(unread);
		}
		if (m_label != null)
		{
			m_label.gameObject.SetActive(true);
		}
	}

	public void Lock()
	{
		m_image.gameObject.SetActive(false);
		m_locked.SetActive(true);
		base.enabled = false;
		Clear();
		if (m_unread != null)
		{
			m_unread.gameObject.SetActive(false);
		}
		if (m_label != null)
		{
			m_label.gameObject.SetActive(false);
		}
	}

	public void UpdateUnread(bool unread)
	{
		if (m_unread != null)
		{
			// This can only turn the unread mark on. Once shown, it stays until Setup or Lock
			// resets it.
			m_unread.gameObject.SetActive(m_unread.gameObject.activeSelf || unread);
		}
	}

	public string m_name;

	public UITexture m_image;

	public GameObject m_locked;

	public UISprite m_unread;
}
