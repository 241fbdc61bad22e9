/*
 * Drives a button that does not use tweens. Its highlight sprite, highlight texture and label
 * colour index follow the selected state. Each part is optional and skipped when it is not
 * assigned.
 */
using UnityEngine;

public class T_76C92F3 : T_9E2FDFCF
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

	public override void Init()
	{
		// This initialisation runs only while _12A621845 is false. It starts the button in its
		// non-highlighted look before the base Init.
		if (!_12A621845)
		{
			if (m_highlight != null)
			{
				m_highlight.gameObject.SetActive(false);
			}
			if (m_highlightTexture != null)
			{
				m_highlightTexture.gameObject.SetActive(false);
			}
			if (m_label != null)
			{
				m_label.insideColorIndex = m_nonHighlightIndex;
			}
			base.Init();
		}
	}

	public override void Highlight(bool highlight, bool immediate = false, bool silent = false)
	{
		base.Highlight(highlight, immediate, silent);
		if (m_highlight != null)
		{
			m_highlight.gameObject.SetActive(Selected);
		}
		if (m_highlightTexture != null)
		{
			m_highlightTexture.gameObject.SetActive(Selected);
		}
		if (m_label != null)
		{
			// The label's inside colour switches between the two configured indices.
			if (Selected)
			{
				m_label.insideColorIndex = m_highlightIndex;
			}
			else
			{
				m_label.insideColorIndex = m_nonHighlightIndex;
			}
		}
	}

	public UISprite m_highlight;

	public UITexture m_highlightTexture;

	public int m_highlightIndex;

	public int m_nonHighlightIndex;
}
