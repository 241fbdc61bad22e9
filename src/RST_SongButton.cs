using UnityEngine;

/// <summary>
/// Song button of the collector playlist: shows the song's name and, while the song is on the
/// playlist, its place in it. A song picked up for moving is marked as selected; highlighting a
/// song tells the playlist, which shows the options for it.
/// </summary>
public class RST_SongButton : T_9E2FDFCF
{
	public T_C714B4A0 m_poolObject;

	public T_A243E23D m_numberLabel;

	public GameObject m_addedMarker;

	public GameObject m_selectedMarker;

	private JALVEVIA.T_FDC26BEF m_song;

	private CollectorZenPlaylist m_playlist;

	public JALVEVIA.T_FDC26BEF Song
	{
		get { return m_song; }
	}

	/// <summary>
	/// songIndex is the song's index in the game data's song table.
	/// </summary>
	public void Setup(int songIndex, JALVEVIA.T_FDC26BEF song)
	{
		m_song = song;
		if (m_label != null)
		{
			m_label.text = song.songName;
		}
		Removed();
		Select(false, true);
	}

	public override void Highlight(bool highlight, bool instant = false, bool silent = false)
	{
		base.Highlight(highlight, instant, silent);
		if (m_playlist == null)
		{
			m_playlist = GetComponentInParent<CollectorZenPlaylist>();
		}
		if (m_playlist != null && highlight && !silent)
		{
			m_playlist.SongHighlighted(this, highlight, instant);
		}
	}

	/// <summary>
	/// Marks the song as picked up (to be moved in the playlist) or puts it down.
	/// </summary>
	public void Select(bool selected, bool instant)
	{
		if (m_selectedMarker != null)
		{
			m_selectedMarker.SetActive(selected);
		}
	}

	public void Added()
	{
		if (m_addedMarker != null)
		{
			m_addedMarker.SetActive(true);
		}
	}

	public void Removed()
	{
		if (m_addedMarker != null)
		{
			m_addedMarker.SetActive(false);
		}
		NumberUpdate(-1);
	}

	/// <summary>
	/// The song's place in the playlist, counted from 0; -1 hides the number.
	/// </summary>
	public void NumberUpdate(int number)
	{
		if (m_numberLabel == null)
		{
			return;
		}
		m_numberLabel.gameObject.SetActive(number >= 0);
		if (number >= 0)
		{
			m_numberLabel.text = (number + 1).ToString();
		}
	}
}
