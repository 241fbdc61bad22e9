using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Videos page of the extras window: one button per video of the game data (T_719FBC8E), with a
/// preview of the highlighted video's key art and description.
/// </summary>
public class T_C308F774 : MonoBehaviour
{
	public T_51AF6A60 m_buttons;

	public UITexture m_previewKeyArt;

	public T_A243E23D m_previewDescription;

	private List<JALVEVIA.T_217E2223> m_videoData;

	/// <summary>
	/// True when at least one video of the game data can be watched.
	/// </summary>
	public bool HasVideoAvailable
	{
		get
		{
			List<JALVEVIA.T_217E2223> videos = T_A6E913D1.Instance.m_gameDataManager.GetVideoData();
			for (int i = 0; i < videos.Count; i++)
			{
				if (videos[i].available)
				{
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// A video started from here is still showing in the movie window.
	/// </summary>
	public bool VideoPlaying
	{
		get { return T_E7B3064D.Singleton != null && T_E7B3064D.Singleton.IsWindowOpen("MovieWindow"); }
	}

	/// <summary>
	/// Shows the page with a button for each video; buttons beyond the video count are hidden.
	/// </summary>
	public void Setup()
	{
		gameObject.SetActive(true);
		m_videoData = T_A6E913D1.Instance.m_gameDataManager.GetVideoData();
		for (int i = 0; i < m_buttons.m_buttons.Count; i++)
		{
			T_719FBC8E button = m_buttons.m_buttons[i] as T_719FBC8E;
			if (button == null)
			{
				continue;
			}
			if (i < m_videoData.Count)
			{
				button.Setup(m_videoData[i]);
			}
			else
			{
				button.gameObject.SetActive(false);
			}
		}
		m_buttons.ResetMenu();
		SetVideo(m_videoData.Count > 0 ? m_videoData[0] : null);
	}

	/// <summary>
	/// Shows the video's key art and description in the preview; null clears it.
	/// </summary>
	public void SetVideo(JALVEVIA.T_217E2223 video)
	{
		if (m_previewKeyArt != null)
		{
			m_previewKeyArt.mainTexture = video != null ? video.keyArtTexture : null;
		}
		if (m_previewDescription != null)
		{
			m_previewDescription.textKey = video != null ? video.descriptionKey : string.Empty;
		}
	}

	/// <summary>
	/// Leaves the page and gives the extras window its buttons back.
	/// </summary>
	public void BackPressed()
	{
		gameObject.SetActive(false);
		T_94254EC4 extras = GetComponentInParent<T_94254EC4>();
		if (extras != null)
		{
			extras.OnOpen();
		}
	}

	public void SetControlType()
	{
		for (int i = 0; i < m_buttons.m_buttons.Count; i++)
		{
			m_buttons.m_buttons[i].SetControlType();
		}
	}

	public void UpdateAcceptingInput(bool accepting)
	{
		m_buttons.UpdateAcceptingInput(accepting);
	}
}
