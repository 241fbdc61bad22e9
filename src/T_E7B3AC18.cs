using UnityEngine;

/// <summary>
/// A location of the farewell treasure map T_2FD302B0: a menu button with the path segment that
/// leads to it, a marker while it is the current location, a highlight, a poster icon for
/// locations with posters and an unlock animation. Highlighting it tells the map which location is
/// highlighted; choosing it opens that location's posters.
/// </summary>
public class T_E7B3AC18 : T_9E2FDFCF
{
	public T_2FD302B0.eFarewellLocation m_location;
	public T_2FD302B0 m_map;
	public GameObject m_path;
	public GameObject m_currentMarker;
	public GameObject m_highlight;
	public GameObject m_posterIcon;
	public T_4609CBAE m_unlockTween;

	/// <summary>
	/// Readies the unlock animation at its start.
	/// </summary>
	public void Setup()
	{
		if (m_unlockTween != null)
		{
			m_unlockTween.m_playForward = true;
			m_unlockTween.ResetTweens(false);
		}
	}

	public void AnimateUnlock()
	{
		if (m_unlockTween != null)
		{
			m_unlockTween.m_playForward = true;
			m_unlockTween.ResetTweens(true);
		}
	}

	/// <summary>
	/// Whether the location has posters to show.
	/// </summary>
	public void ShouldEnable(bool hasPosters)
	{
		m_posterIcon.SetActive(hasPosters);
	}

	/// <summary>
	/// Makes the location selectable in the map's location menu, or not.
	/// </summary>
	public void Enable(bool enable)
	{
		enabled = enable;
		AcceptingInput = enable;
		if (m_buttonCollider != null)
		{
			m_buttonCollider.enabled = enable;
		}
	}

	public void ShowHighlight(bool show)
	{
		m_highlight.SetActive(show);
	}

	public void SetCurrent(bool current)
	{
		m_currentMarker.SetActive(current);
	}

	public void ShowPath(bool show)
	{
		m_path.SetActive(show);
	}

	public override void Highlight(bool highlight, bool instant = false, bool silent = false)
	{
		base.Highlight(highlight, instant, silent);
		if (highlight && m_map != null)
		{
			m_map.LocationHighlighted(this);
		}
	}

	public override void Chosen()
	{
		base.Chosen();
		if (m_map != null)
		{
			m_map.LocationSelected();
		}
	}
}
