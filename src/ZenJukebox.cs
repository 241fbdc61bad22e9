/*
 * Plays a list of songs in a loop through CriAudioManager and logs each song's listening time to
 * analytics. PreStart pauses other sounds and loads the mixtape sheets. Start runs only when the
 * jukebox window reports m_zenning, and Update moves to the next song when the voice is gone and
 * pauses or resumes with the game. Stop logs the last song, unloads all sheets and resumes the
 * other sounds.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class ZenJukebox
{
	public bool isPlaying
	{
		get
		{
			return m_zenning;
		}
	}

	public void PreStart()
	{
		if (CriAudioManager.Singleton)
		{
			CriAudioManager.Singleton.PauseAllSounds();
			CriAudioManager.Singleton.loadAll("E1Mixtape");
			CriAudioManager.Singleton.loadAll("E2Mixtape");
			CriAudioManager.Singleton.loadAll("E3Mixtape");
			CriAudioManager.Singleton.loadAll("E4Mixtape");
		}
	}

	public void Start(List<JALVEVIA.T_FDC26BEF> songs)
	{
		if (T_E7B3064D.Singleton == null)
		{
			return;
		}
		ZenLevelJukeboxWindow window = T_E7B3064D.Singleton.GetWindow<ZenLevelJukeboxWindow>("ZenJukeboxWindow");
		if (window == null || !window.m_zenning)
		{
			return;
		}
		m_zenning = true;
		m_songs.Clear();
		m_songs.AddRange(songs);
		// Starts at -1 so the first PlayNextSong plays index 0, and clears the timer so the first
		// LogSongTime creates it instead of logging.
		m_songIndex = -1;
		m_songTimer = null;
		PlayNextSong();
	}

	public void PlayNextSong()
	{
		// Logs the song that is ending before the index moves on.
		LogSongTime(false);
		m_songIndex++;
		if (m_songIndex == m_songs.Count)
		{
			m_songIndex = 0;
		}
		m_playParams = new CriAudioManager.CriPlayParams(m_songs[m_songIndex].cueName, m_songs[m_songIndex].sheetName, null, CriAudioManager.ePriorityLevel.High, 1f, 0, 1f, false, null, 0f, string.Empty, string.Empty);
		// Returns the voice id, which is passed back so the same voice is reused; a failed play
		// suppresses time logging.
		m_voiceId = CriAudioManager.Singleton.PlaySound(m_playParams, ref m_soundInstance, m_voiceId);
		if (m_soundInstance == null)
		{
			m_playFailed = true;
		}
		else
		{
			m_playFailed = false;
		}
	}

	public void Update()
	{
		if (m_zenning && !T_A6E913D1.Instance.Paused)
		{
			// No token or voice means the song has finished or failed, so the next one plays.
			if (m_soundInstance == null || m_soundInstance.GetVoice(m_voiceId) == null)
			{
				PlayNextSong();
			}
			else if (m_soundInstance.GetVoice(m_voiceId).isPaused())
			{
				CriAudioManager.Singleton.UnpauseSound(ref m_soundInstance, m_voiceId);
				if (m_songTimer != null)
				{
					m_songTimer.Start();
				}
			}
		}
		else if (T_A6E913D1.Instance.Paused)
		{
			// The stopwatch stops while paused so pause time is not logged.
			CriAudioManager.Singleton.PauseSound(ref m_soundInstance, m_voiceId);
			if (m_songTimer != null)
			{
				m_songTimer.Stop();
			}
		}
	}

	public void Stop()
	{
		LogSongTime(true);
		m_songs.Clear();
		m_zenning = false;
		if ((bool)CriAudioManager.Singleton)
		{
			CriAudioManager.Singleton.unloadAll();
			CriAudioManager.Singleton.UnpauseAllSounds();
		}
	}

	private void LogSongTime(bool stopping)
	{
		if (m_playFailed)
		{
			return;
		}
		if (stopping)
		{
			// On stop, logs the last song and drops the stopwatch so a later Start begins fresh.
			if (m_songTimer != null && m_songIndex >= 0 && m_songIndex < m_songs.Count)
			{
				AnalyticsOnlineSuite.LogZenJukebox(m_songs[m_songIndex].songName, (int)m_songTimer.ElapsedMilliseconds);
			}
			if (m_songTimer != null)
			{
				m_songTimer.Stop();
			}
			m_songTimer = null;
		}
		else if (m_songTimer != null)
		{
			if (m_songIndex >= 0 && m_songIndex < m_songs.Count)
			{
				AnalyticsOnlineSuite.LogZenJukebox(m_songs[m_songIndex].songName, (int)m_songTimer.ElapsedMilliseconds);
			}
			// Reset stops the stopwatch as well, so it is started again for the next song.
			m_songTimer.Reset();
			m_songTimer.Start();
		}
		else
		{
			m_songTimer = System.Diagnostics.Stopwatch.StartNew();
		}
	}

	private int m_songIndex;

	private CriAudioManager.CriPlayParams m_playParams;

	private CriAudioManager.PlayToken m_soundInstance;

	private uint m_voiceId;

	public bool m_zenning;

	private List<JALVEVIA.T_FDC26BEF> m_songs = new List<JALVEVIA.T_FDC26BEF>();

	private System.Diagnostics.Stopwatch m_songTimer;

	private bool m_playFailed;
}
