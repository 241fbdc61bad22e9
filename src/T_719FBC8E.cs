/*
 * Sets up a button for one data entry that does not use tweens. The button shows the entry's name
 * and small key art, and its coming-soon or playable state. While the button is selected, it
 * passes the entry to the video parent.
 */
using UnityEngine;

public class T_719FBC8E : T_9E2FDFCF
{
	public override bool UseTweens
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public void Setup(JALVEVIA.T_217E2223 data)
	{
		gameObject.SetActive(true);
		m_data = data;
		m_label.text = data.nameKey;
		m_comingSoonTitle.text = data.nameKey;
		m_buttonKeyArt.mainTexture = m_data.keyArtSmallTexture;
		// The coming-soon and playable objects are toggled in opposite ways, so exactly one of
		// them is visible for a given availability.
		m_comingSoon.gameObject.SetActive(!data.available);
		m_playable.gameObject.SetActive(data.available);
		// The video is only refreshed for the selected button, so setting up the other buttons in
		// a list leaves the current video alone.
		if (Selected)
		{
			if (m_data != null)
			{
				m_videoParent.SetVideo(m_data);
			}
			else
			{
				m_videoParent.SetVideo(null);
			}
		}
	}

	public override void Highlight(bool highlight, bool immediate = false, bool silent = false)
	{
		base.Highlight(highlight, immediate, silent);
		// The frame animation runs only while this button is selected, after the base class has
		// updated the selection state.
		m_frameAnim.enabled = Selected;
		if (Selected)
		{
			if (m_data != null)
			{
				m_videoParent.SetVideo(m_data);
			}
			else
			{
				m_videoParent.SetVideo(null);
			}
		}
	}

	public UITexture m_buttonKeyArt;

	public T_C308F774 m_videoParent;

	public T_A243E23D m_comingSoonTitle;

	public GameObject m_comingSoon;

	public GameObject m_playable;

	public UISpriteAnimation m_frameAnim;

	public JALVEVIA.T_217E2223 m_data;
}
