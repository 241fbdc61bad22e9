/*
 * A button in the episode select window. Setup binds an episode's name and small key art, or hides
 * the button when there is no episode. Highlighting or choosing the button passes its episode to
 * the window. The selection tweens start disabled and rewound, and each highlight change replays
 * them.
 */
using UnityEngine;

public class EpisodeButton : T_9E2FDFCF {
	public UITexture m_buttonKeyArt;
	
	public EpisodeSelectWindow m_window;
	
	public T_4609CBAE[] m_selectionTweens;

	public JALVEVIA.T_3502BF5D m_data;

	public override void Awake()
	{
		base.Awake();
		for (int tweenIndex = 0; tweenIndex < m_selectionTweens.Length; tweenIndex++)
		{
			m_selectionTweens[tweenIndex].EnableTweens(false);
			m_selectionTweens[tweenIndex].m_playForward = true;
			m_selectionTweens[tweenIndex].ResetTweens(false);
		}
	}

	const int KeyArtHeight = 176;

	public void Setup(JALVEVIA.T_3502BF5D episode)
	{
		// When the button is already selected during setup, the window and episode selector update
		// at once, not waiting for the next highlight.
		m_data = episode;
		if (m_data != null)
		{
			m_label.text = episode.nameKey;
			m_label.textKey = episode.nameKey;
			SetTexture(m_data.keyArtSmallTexture);
			if (Selected)
			{
				if (m_data != null)
				{
					m_window.SetEpisode(m_data);
					m_window.m_episodeSelect.EpisodeHighlighted(this, false);
				}
				else
				{
					m_window.SetEpisode(null);
				}
			}
			base.gameObject.SetActive(true);
		}
		else
		{
			base.gameObject.SetActive(false);
		}
	}

	public void SetTexture(Texture texture)
	{
		// Sizes the art to its native pixels, then locks the aspect ratio to height and sets a
		// height of 176, so the width follows the texture's proportions.
		m_buttonKeyArt.mainTexture = texture;
		if (texture != null)
		{
			m_buttonKeyArt.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			m_buttonKeyArt.MakePixelPerfect();
			m_buttonKeyArt.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
			m_buttonKeyArt.height = KeyArtHeight;
		}
	}

	public override void Highlight(bool highlighted, bool instant = false, bool silent = false)
	{
		base.Highlight(highlighted, instant, silent);
		if (Selected && !silent)
		{
			if (m_data != null)
			{
				m_window.SetEpisode(m_data);
				m_window.m_episodeSelect.EpisodeHighlighted(this, silent);
			}
			else
			{
				m_window.SetEpisode(null);
			}
		}
		for (int tweenIndex = 0; tweenIndex < m_selectionTweens.Length; tweenIndex++)
		{
			// Plays forward when Selected differs from instant. For example, a selected button
			// with an animated highlight plays forward, and the tweens animate unless instant.
			m_selectionTweens[tweenIndex].m_playForward = !(Selected == instant);
			m_selectionTweens[tweenIndex].ResetTweens(!instant);
		}
	}

	public override void Chosen()
	{
		base.Chosen();
		if (m_data != null)
		{
			m_window.SetEpisode(m_data);
		}
		else
		{
			m_window.SetEpisode(null);
		}
	}
}
