/*
 * Plays a queue of movie clips on a quad through a small pool of CriManaMovieMaterial players,
 * preparing the next clip in a spare player while the current one plays. PlayQuad resolves each
 * clip path, prepares the first player, pauses the game and non-exempt sounds, and sets m_playing.
 * Update then starts each player once it is Ready, passes its subtitle text to the subtitle
 * window, drives the fade-in and fade-out on the foreground tween, and moves to the next prepared
 * player when a clip ends. LateUpdate keeps the screen covered between clips. When no prepared
 * player is left, FinishPlayback restores the camera, audio and pause state and raises
 * OnMovieFinished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using CriMana;
public class CriMovieManager : MonoBehaviour {

	private  bool m_initialised;
	private  CriAudioManager.PlayToken m_audioHandle;
	private  uint m_audioId;
	/// <summary>
	/// Players holding no clip. Initialise fills this queue, and players come back here when
	/// released, stopped, or when SetFile fails for them.
	/// </summary>
	private  Queue<CriManaMovieMaterial> m_freePlayers;
	/// <summary>
	/// Players whose clip is being prepared or is ready. The player at position i holds
	/// m_movieQueue element i, because AdvanceToNextPlayer dequeues a player from here and its
	/// movie from m_movieQueue in the same step.
	/// </summary>
	private  Queue<CriManaMovieMaterial> m_preparedPlayers;
	private  GameObject m_playerPool;
	private Queue<CriMoviePeram> m_movieQueue = new Queue<CriMoviePeram>();
	/// <summary>
	/// Starts at zero width and height, so the quad stays invisible until UpdateLayout copies in
	/// the widget size.
	/// </summary>
	private Vector3 m_movieScale = new Vector3(0f, 0f, 1f);
	private Vector3 m_moviePosition = new Vector3(0f, 0f, 0f);
	public UIWidget m_movieManagerParent;
	public int m_numberOfPlayers = 2;
	public MeshRenderer m_renderer;
	public bool m_canSkip;
	public TweenAlpha m_foregroundTween;
	public Material m_originalMaterial;
	public string m_identifier = string.Empty;
	private string m_subtitle = string.Empty;
	/// <summary>
	/// Reused by every PlayQuad call: ResolveMoviePaths clears and refills it, and PlayQuad then
	/// points m_movieQueue at it.
	/// </summary>
	private Queue<CriMoviePeram> m_resolvedQueue = new Queue<CriMoviePeram>();
	private bool m_playing;
	private CriMoviePeram m_currentMovie;
	private CriMoviePeram m_previousMovie;
	private CriManaMovieMaterial m_currentPlayer;
	
	private  T_2F0DA2D9 m_subtitleWindow;
	private  bool m_paused;
	/// <summary>
	/// True while this class holds the UI fade at black, so that LateUpdate and Close know to lift
	/// it.
	/// </summary>
	private  bool m_screenFaded;
	/// <summary>
	/// Set by PlayEp3Ending; it sends FinishPlayback down the FinishEp3Ending path instead of the
	/// normal teardown.
	/// </summary>
	private  bool m_playingEp3Ending;

	public bool Playing {
		get {
			return m_playing;
		}
		set {
			m_playing = value;
		}
	}

	private CriManaMovieMaterial CurrentPlayer {
		get {
			if (m_currentPlayer == null) {
				return null;
			}
			return m_currentPlayer;
		}
		// Assigning stops the old player and returns it to the free pool before the new one is
		// stored, so replacing the current player keeps it in the pool.
		set {
			if (m_currentPlayer != null) {
				m_currentPlayer.Stop();
				ReleaseCurrentPlayer();
			}
			m_currentPlayer = value;
		}
	}

	public string subtitle {
        get
        {
			return m_subtitle;
		}
		// The speech z comes from m_moviePosition.z, which UpdateLayout leaves at widget depth
		// minus 3. For a depth of 10 that is 7, so the speech sits at 7 - 5 = 2.
		private set {
			m_subtitle = value;
			if (T_E7B3064D.Singleton != null) { 
				if (m_subtitleWindow == null) {
					m_subtitleWindow = T_E7B3064D.Singleton.GetWindow<T_2F0DA2D9>("SubtitleWindow");
				}
				if (m_subtitleWindow != null) {
					m_subtitleWindow.ForceOverrideSubtitle = m_subtitle;
				}
				if (!string.IsNullOrEmpty(m_subtitle)) {
					m_subtitleWindow.m_speech.transform.localPosition = new Vector3(m_subtitleWindow.transform.localPosition.x, m_subtitleWindow.transform.localPosition.y, m_moviePosition.z - 5f);
				}	
			}
		}
	}

	public static event MovieFinished OnMovieFinished;

	/// <summary>
	/// Mutes the current movie when the application loses focus and restores the audio manager's
	/// movie volume when focus returns, pumping the player with Update after each change.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus) {
		_1A25B0A83.T_EF48DC26.Msg("Gained Outside Define setting volume " + CriAudioManager.Singleton.MovieVolume);
		if (hasFocus) {
			if (CurrentPlayer == null) {
				return;
			}
			CurrentPlayer.player.SetVolume(CriAudioManager.Singleton.MovieVolume);
			_1A25B0A83.T_EF48DC26.Msg("Gained Focus setting volume " + CriAudioManager.Singleton.MovieVolume);
			CurrentPlayer.player.Update();
		}
		else {
			if (CurrentPlayer == null) {
				return;
			}
			_1A25B0A83.T_EF48DC26.Msg("Lost Focus setting volume " + 0);
			CurrentPlayer.player.SetVolume(0f);
			CurrentPlayer.player.Update();
		}
	}

	private void OnDestroy() {
		m_initialised = false;
	}

	private void Start() {
		if (!m_initialised) {
			Initialise();
		}
	}

	/// <summary>
	/// Guarded by m_initialised, because PlayQuad can run before Start. OnDestroy clears the flag.
	/// </summary>
	private void  Initialise() {
		if (m_initialised) {
			return;
		}
		m_initialised = true;
		if (m_movieManagerParent == null) {
			m_movieManagerParent = GetComponentInChildren<UIWidget>(true);
		}
		if (m_renderer == null) {
			m_renderer = transform.GetComponentInChildren<MeshRenderer>(true);
		}
		if (m_renderer != null) {
			m_renderer.transform.localScale = m_movieScale;
			m_renderer.transform.localPosition = m_moviePosition;
			
			// Captured before any player exists, so that CreatePlayer can give this material to
			// every pooled player.
			m_originalMaterial = m_renderer.material;
		}
		else {
			_1A25B0A83.T_EF48DC26.ErrorMsg("There is no MeshRenderer for the movie player");
		}
		m_freePlayers = new Queue<CriManaMovieMaterial>();
		// The pool size is fixed here. With the default of 2, one clip can be prepared while
		// another plays.
		for (var i = 0; i < m_numberOfPlayers; i++) {
			m_freePlayers.Enqueue(CreatePlayer());
		}
		m_preparedPlayers = new Queue<CriManaMovieMaterial>();
		m_foregroundTween.GetComponent<MeshRenderer>().material.color = Color.black;
		UpdateLayout();
	}

	private CriManaMovieMaterial CreatePlayer() {
		if (m_playerPool == null) {
			m_playerPool = new GameObject("CriMoviePlayerPool");
			m_playerPool.transform.parent = gameObject.transform;
			m_playerPool.transform.localPosition = Vector3.zero;
		}
		var playerObject = new GameObject("MoviePlayer");
		playerObject.transform.parent = m_playerPool.transform;
		var moviePlayer = playerObject.AddComponent<CriManaMovieMaterial>();
		moviePlayer.material = m_originalMaterial;
		// Channel 0 is the subtitle channel whose text Update reads. ReleaseCurrentPlayer sets a
		// released player back to -1.
		moviePlayer.player.SetSubtitleChannel(0);
		return moviePlayer;
	}

	private void ReleaseCurrentPlayer() {
		if (CurrentPlayer != null) {
			m_freePlayers.Enqueue(m_currentPlayer);
			m_currentPlayer.Stop();
			m_currentPlayer.player.SetSubtitleChannel(-1);
			m_currentPlayer = null;
		}
	}

	private bool IsAnyPreparing(Queue<CriManaMovieMaterial> players) {
		if (players == null || players.Count == 0) {
			return false;
		}
		foreach (CriManaMovieMaterial moviePlayer in players) {
			// Ready passes IsPreparing but fails the second test, so only Dechead, WaitPrep and
			// Prep count here. Update therefore waits for those players to finish before preparing
			// another.
			if (IsPreparing(moviePlayer.player) && moviePlayer.player.status != Player.Status.Ready) {
				return true;
			}
		}
		return false;
	}

	private bool AdvanceToNextPlayer() {
		if (m_preparedPlayers != null && m_preparedPlayers.Count > 0) {
			// The setter stops and frees the previous player first. m_currentMovie then takes the
			// head of m_movieQueue, which matches the player just dequeued.
			CurrentPlayer = m_preparedPlayers.Dequeue();
			m_previousMovie = m_currentMovie;
			m_currentMovie = m_movieQueue.Dequeue();
			m_currentPlayer.player.SetSubtitleChannel(-1);
			CurrentPlayer.player.SetSubtitleChannel(0);
			return true;
		}
		return false;
	}

	/// <summary>
	/// While playback is on and no clip is actually playing, such as before the first start or
	/// between clips, the screen stays covered. LateUpdate lifts the UI fade once a clip is
	/// playing.
	/// </summary>
	private void LateUpdate() {
		if (!m_playing) {
			return;
		}
		if (CurrentPlayer == null || CurrentPlayer.player.status != Player.Status.Playing) {
			// Before the first advance, m_currentMovie is the default struct with FadeInTime 0, so
			// the UI fade to black is used instead of the foreground tween.
			if (m_currentMovie.FadeInTime > 0f) {
				m_foregroundTween.value = 1f;
			}
			else {
				m_screenFaded = true;
				T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
			}
			UpdateLayout();
		}
		else if (m_screenFaded) {
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.black);
			m_screenFaded = false;
		}
	}

	private void Update() {
		if (m_playing) {
			if (CurrentPlayer == null) {
				// Takes the first prepared player once PlayQuad has set m_playing. If none is
				// ready to take, the frame ends here.
				AdvanceToNextPlayer();
			}
			if (CurrentPlayer == null) {
				return;
			}
			try {
				// Prepares the next queued clip in a free player, but only when no prepared player
				// is still decoding its header or preparing.
				if (!IsAnyPreparing(m_preparedPlayers) && m_movieQueue != null && m_movieQueue.Count > 0) {
					SetFiles(Player.SetMode.New);
				}
				// A Ready player is started here, which happens once per clip. The foreground
				// tween then plays its fade-in from the clip's inColor over FadeInTime.
				if (CurrentPlayer.player.status == Player.Status.Ready) {
					UpdateLayout();
					if (CriAudioManager.Singleton) {
						CurrentPlayer.player.SetVolume(CriAudioManager.Singleton.MovieVolume);
					}
					CurrentPlayer.player.Start();
					m_foregroundTween.SetDirection(true);
					m_foregroundTween.ResetToBeginning();
					m_foregroundTween.duration = m_currentMovie.FadeInTime;
					SetForegroundColor(m_currentMovie.inColor);
					m_foregroundTween.PlayForward();
					m_renderer.enabled = true;
					// If the sound from an earlier clip is still playing, it is replaced only when
					// the new clip names a different cue, so one cue can carry on across clips.
					// Otherwise the clip's cue, if it has one, is started fresh.
					if (m_audioHandle != null && !CriSoundInstance.isDonePlaying(m_audioHandle.GetVoice(m_audioId))) {
						if (m_audioHandle.GetVoice(m_audioId).cueInfo.name != m_currentMovie.AudioPerams.ClipName) {
							if (!string.IsNullOrEmpty(m_currentMovie.AudioPerams.ClipName)) {
								CriAudioManager.PlayToken newHandle = null;
								m_audioId = CriAudioManager.Singleton.PlaySound(m_currentMovie.AudioPerams, ref newHandle, m_audioId);
								m_audioHandle = newHandle;
							}
						}
					}
					else if (!string.IsNullOrEmpty(m_currentMovie.AudioPerams.ClipName)) {
						m_audioId = CriAudioManager.Singleton.PlaySound(m_currentMovie.AudioPerams, ref m_audioHandle, m_audioId);
					}
				}
				if (CurrentPlayer.player.status == Player.Status.Playing) {
					// Reads the player's subtitle buffer as an ANSI string each frame. The
					// subtitle window is updated only when the text changes, and a null result
					// becomes an empty string.
					var currentSubtitle = Marshal.PtrToStringAnsi(CurrentPlayer.player.subtitleBuffer);
					if (!string.Equals(m_subtitle, currentSubtitle)) {
						if (currentSubtitle != null) {
							subtitle = currentSubtitle;
						}
						else {
							subtitle = string.Empty;
						}
					}
					// The fade-out starts once the remaining frames drop below FadeOutTime
					// seconds' worth. For example, with 900 total frames, 30000/1000 fps and a
					// FadeOutTime of 1.5, the threshold is 45 frames, so the fade-out begins from
					// frame 856. Checking !enabled makes it start only once.
					if (!m_foregroundTween.enabled && CurrentPlayer.player.movieInfo.totalFrames - (long)CurrentPlayer.player.frameInfo.frameNo < m_currentMovie.FadeOutTime * (float)(CurrentPlayer.player.movieInfo.framerateN / CurrentPlayer.player.movieInfo.framerateD)) {
						m_foregroundTween.duration = m_currentMovie.FadeOutTime;
						SetForegroundColor(m_currentMovie.outColor);
						m_foregroundTween.SetDirection(false);
						m_foregroundTween.ResetToBeginning();
						m_foregroundTween.enabled = true;
					}
				}
				if (IsCurrentFinished()) {
					if (CurrentPlayer.player.status == Player.Status.Error) {
						Debug.LogError("CriMovieManager.Update() player error");
					}
					// If another prepared player exists, the tween is set up for its fade-in but
					// left disabled. The Ready branch above plays it when that player is ready.
					if (AdvanceToNextPlayer()) {
						m_foregroundTween.duration = m_currentMovie.FadeInTime;
						SetForegroundColor(m_currentMovie.inColor);
						m_foregroundTween.SetDirection(true);
						m_foregroundTween.ResetToBeginning();
						m_foregroundTween.enabled = false;
					}
					else {
						FinishPlayback();
					}
				}
			}
			catch (Exception exception) {
				Debug.Log("Something happened");
				Debug.Log("Message " + exception.Message);
			}
		}
	}

	private void SetForegroundColor(Color32 color) {
		var foregroundRenderer = m_foregroundTween.gameObject.GetComponent<MeshRenderer>();
		if (foregroundRenderer != null) {
			// Lerp from 0 to 1 returns its t unchanged, so each channel is the byte divided by
			// 255. For example, 128 gives about 0.502. Alpha is always forced to 1.
			var red = Mathf.Lerp(0f, 1f, color.r / 255f);
			var green = Mathf.Lerp(0f, 1f, color.g / 255f);
			var blue = Mathf.Lerp(0f, 1f, color.b / 255f);
			foregroundRenderer.material.color = new Color(red, green, blue, 1f);
		}
	}

	/// <summary>
	/// Stop and Error count as finished, as well as PlayEnd, so a clip that fails moves on to the
	/// next clip or ends playback instead of stalling.
	/// </summary>
	private bool IsCurrentFinished() {
		return CurrentPlayer.player.status == Player.Status.PlayEnd || CurrentPlayer.player.status == Player.Status.Stop || CurrentPlayer.player.status == Player.Status.Error;
	}

	private void FinishEp3Ending() {
		subtitle = string.Empty;
		if (OnMovieFinished != null) {
			OnMovieFinished();
		}
		Close();
		// Unlike FinishPlayback, the movie's sound is not stopped here. Its handle and id are
		// passed to the end-of-episode window.
		T_C3DBAF42 endOfEpisodeWindow = T_E7B3064D.Singleton.GetWindow<T_C3DBAF42>("EndOfEpisodeWindow");
		if (endOfEpisodeWindow) {
			endOfEpisodeWindow.OpenWindow(false);
			endOfEpisodeWindow.Episode3Ending(m_audioHandle, m_audioId);
		}
		m_playing = false;
		if (m_movieQueue != null) {
			m_movieQueue.Clear();
		}
		if (T_A6E913D1.Instance) {
			T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kVideo, false);
		}
		m_playingEp3Ending = false;
	}

	private void FinishPlayback() {
		MainCameraUtility.main.enabled = true;
		CriAudioManager.Singleton.RestartAmbience();
		if(m_playingEp3Ending){
			FinishEp3Ending();
			return;
		}
		subtitle = string.Empty;
		if (OnMovieFinished != null) {
			OnMovieFinished();
		}
		// On the normal path the movie sound is stopped before Reset clears the handle and id that
		// identify it.
		if (m_audioHandle != null && m_audioHandle.GetVoice(m_audioId) != null) {
			m_audioHandle.GetVoice(m_audioId).Stop(m_audioId);
		}
		// Reset also removes every OnMovieFinished subscriber, so callers must subscribe again for
		// each playback.
		Reset();
		if (CriAudioManager.Singleton) {
			CriAudioManager.Singleton.UnpauseAllSounds();
		}
		m_playing = false;
		if (m_movieQueue != null) {
			m_movieQueue.Clear();
		}
		if (T_A6E913D1.Instance) {
			T_A6E913D1.Instance.PauseGame(false, T_A6E913D1.ePauseCause.kVideo, false);
		}
		m_playing = false;
	}

	/// <summary>
	/// The quad takes the widget's size and uses its depth as z. The foreground goes 3 lower, so a
	/// depth of 10 puts the movie at z 10 and the foreground at z 7.
	/// </summary>
	private void UpdateLayout() {
		m_movieScale.x = m_movieManagerParent.localSize.x;
		m_movieScale.y = m_movieManagerParent.localSize.y;
		m_moviePosition.z = m_movieManagerParent.depth;
		m_renderer.transform.localScale = m_movieScale;
		m_renderer.transform.localPosition = m_moviePosition;
		m_moviePosition.z -= 3f;
		m_foregroundTween.gameObject.transform.localScale = m_movieScale;
		m_foregroundTween.gameObject.transform.localPosition = m_moviePosition;
	}


    public struct CriMoviePeram {
		
		private string m_video;
		private float m_fadeInTime;
		private float m_fadeOutTime;
		private Color32 m_inColor;
		private Color32 m_outColor;
		private CriAudioManager.CriPlayParams m_audioParams;

		public CriMoviePeram(string video, float fadeInTime, float fadeOutTime, Color32 inColor, Color32 outColor, CriAudioManager.CriPlayParams audioParams) {
			this.m_video = video;
			this.m_fadeInTime = fadeInTime;
			this.m_fadeOutTime = fadeOutTime;
			this.m_inColor = inColor;
			this.m_outColor = outColor;
			this.m_audioParams = audioParams;
		}

		public CriAudioManager.CriPlayParams AudioPerams {
            get
            {
				return m_audioParams;
			}
		}

		public float FadeInTime {
            get
            {
				return m_fadeInTime;
			}
		}

		public float FadeOutTime {
            get
            {
				return m_fadeOutTime;
			}
		}

		public string video {
            get
            {
				return m_video;
			}
		}

		public Color32 inColor{
            get
            {
				return m_inColor;
			}
		}

		public Color32 outColor{
            get
            {
				return m_outColor;
			}
		}
    }

	public delegate void MovieFinished();

    /// <summary>
    /// Episode 3 playback can't be skipped, and it ends through FinishEp3Ending.
    /// </summary>
    public bool PlayEp3Ending(Queue<CriMoviePeram> movies) {
		m_playingEp3Ending = true;
		return PlayQuad(movies, false);
	}


	public bool PlayQuad(Queue<CriMoviePeram> movies, bool canSkip = false) {
		if (!m_initialised) {
			Initialise();
		}
		// If a clip is already playing, the call reports success and ignores the new queue.
		if (CurrentPlayer != null && CurrentPlayer.player.status == Player.Status.Playing) {
			return true;
		}
		if (movies == null || movies.Count == 0) {
			return false;
		}
		UpdateLayout();
		m_canSkip = canSkip;
		m_movieQueue = movies;
		m_foregroundTween.value = 1f;
		if (m_movieQueue == null) {
			if (OnMovieFinished != null) {
				OnMovieFinished();
			}
			return false;
		}
		if (m_movieQueue.Count == 0) {
			_1A25B0A83.T_EF48DC26.ErrorMsg("CriMovieManager.PlayQuad: Failed to play movie, No File path passed");
			if (OnMovieFinished != null) {
				OnMovieFinished();
			}
			return false;
		}
		// Resolving drains the caller's queue into m_resolvedQueue. If any clip can't be found,
		// the result is null and the whole request fails.
		m_movieQueue = ResolveMoviePaths(m_movieQueue);
		if (m_movieQueue == null) {
			if (OnMovieFinished != null) {
				OnMovieFinished();
			}
			return false;
		}
		// On success the main camera is turned off and the UI is faded to black. FinishPlayback
		// enables the camera again.
		if (StartPlayback()) {
			m_foregroundTween.SetDirection(true);
			m_foregroundTween.ResetToBeginning();
			m_foregroundTween.enabled = false;
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(1f, Color.black);
			m_screenFaded = true;
			MainCameraUtility.main.enabled = false;
			return true;
		}
		_1A25B0A83.T_EF48DC26.ErrorMsg("CriMovieManager.PlayQuad: Failed to play movie, file does not exist or could not be found.");
		if (OnMovieFinished != null) {
			OnMovieFinished();
		}
		return false;
	}

	private bool StartPlayback() {
		m_movieManagerParent.gameObject.SetActive(true);
		m_foregroundTween.ResetToBeginning();
		if (!SetFiles(Player.SetMode.New)) {
			return false;
		}
		if (T_A6E913D1.Instance) {
			if (!T_A6E913D1.Instance.Paused) {
				// The video pause cause is set only if the game isn't already paused. All sounds
				// are then paused, and the exempt ones are resumed.
				T_A6E913D1.Instance.PauseGame(true, T_A6E913D1.ePauseCause.kVideo, false);
			}
			if (CriAudioManager.Singleton) {
				CriAudioManager.Singleton.PauseAllSounds(true, false);
				CriAudioManager.Singleton.UnpauseAllExempt();
			}
		}
		m_playing = true;
		return true;
	}

	private bool SetFiles(Player.SetMode setMode, bool unused = true) {
		if (m_movieQueue == null) {
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in CriMovieManager.SetFiles - current movie list is null");
			return false;
		}
		if (setMode == Player.SetMode.Append) {
		}
		else if (setMode == Player.SetMode.New && m_freePlayers != null && m_freePlayers.Count != 0) {
			// Prepares the first movie that has no player yet. For example, with 3 queued movies
			// and 1 prepared player, movie index 1 is prepared. It returns false when every queued
			// movie already has a player, or when no free player is left.
			if (m_movieQueue == null || m_movieQueue.Count <= m_preparedPlayers.Count) {
				return false;
			}
			return PreparePlayer(m_freePlayers.Dequeue(), m_movieQueue.ElementAt(m_preparedPlayers.Count));
		}
		return false;
	}

	private bool IsPreparing(Player player) {
		if (player == null) {
			return false;
		}
		if (player != null) {
			if (player.status == Player.Status.Dechead || player.status == Player.Status.WaitPrep || player.status == Player.Status.Prep || player.status == Player.Status.Ready) {
				return true;
			}
		}
		return false;
	}

	private bool PreparePlayer(CriManaMovieMaterial moviePlayer, CriMoviePeram movie) {
		if (moviePlayer == null || string.IsNullOrEmpty(movie.video)) {
			return false;
		}
		// On success the player joins the prepared queue and Prepare begins its asynchronous
		// preparation. On failure it goes straight back to the free pool.
		bool fileSet = moviePlayer.player.SetFile(null, movie.video);
		if (fileSet) {
			m_preparedPlayers.Enqueue(moviePlayer);
			moviePlayer.player.Prepare();
		}
		else {
			m_freePlayers.Enqueue(moviePlayer);
		}
		return fileSet;
	}

	private string FindInStreamingAssets(string fileName) {
		var videoPath = Application.streamingAssetsPath + "/video";
		// Searches recursively for an exact file-name match and returns the first hit, or an empty
		// string. Directory.GetFiles throws if the video folder is absent.
		var files = System.IO.Directory.GetFiles(videoPath, fileName, SearchOption.AllDirectories);
		if (files.Length > 0) {
			return files[0];
		}
		return string.Empty;
	}

	private Queue<CriMoviePeram> ResolveMoviePaths(Queue<CriMoviePeram> movies) {
		if (movies == null) {
			return null;
		}
		m_resolvedQueue.Clear();
		while (movies.Count > 0) {
			var movie = movies.Dequeue();
			var resolvedPath = ResolveMoviePath(movie.video);
			if (string.IsNullOrEmpty(resolvedPath)) {
				_1A25B0A83.T_EF48DC26.ErrorMsg(movie.video + " was not found ");
				// Stops at the first clip that can't be resolved. Clips already taken from the
				// caller's queue stay out of it.
				return null;
			}
			var resolvedMovie = new CriMoviePeram(resolvedPath, movie.FadeInTime, movie.FadeOutTime, movie.inColor, movie.outColor, movie.AudioPerams);
			m_resolvedQueue.Enqueue(resolvedMovie);
		}
		return m_resolvedQueue;
	}

	/// <summary>
	/// Tries, in order, the path as given, then the bare file name under streaming assets, then a
	/// DLC package mounted by that name.
	/// </summary>
	private string ResolveMoviePath(string fileName) {
		if (File.Exists(fileName)) {
			return fileName;
		}
		fileName = System.IO.Path.GetFileName(fileName);
		string streamingPath = FindInStreamingAssets(fileName);
		if (!string.IsNullOrEmpty(streamingPath)) {
			return streamingPath;
		}
		if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_dlcManager != null) {
			string packagePath = T_A6E913D1.Instance.m_dlcManager.MountPackageFromName(fileName);
			if (!string.IsNullOrEmpty(packagePath)) {
				// Joins the mounted package path and the file name with a backslash.
				return packagePath + "\\" + fileName;
			}
		}
		return string.Empty;
	}

	public static bool FileExists(string fileName) {
		if (File.Exists(fileName)) {
			return true;
		}
		var videoPath = Application.streamingAssetsPath;
		videoPath += "/video";
		if (Directory.Exists(videoPath)) {
			var files = Directory.GetFiles(videoPath, "*.usm", SearchOption.AllDirectories);
			for (var i = 0; i < files.Length; i++) {
				// A substring match against every .usm path, so "intro" also matches
				// "intro_02.usm". This is looser than the exact name match ResolveMoviePath uses.
				if (files[i].Contains(fileName)) {
					return true;
				}
			}
		}
		return false;
	}

	public void PauseQuad(bool pause) {
		if (CurrentPlayer == null) {
			return;
		}
		if (CriAudioManager.Singleton) {
			CurrentPlayer.player.SetVolume(CriAudioManager.Singleton.MovieVolume);
			CurrentPlayer.player.Update();
			if (pause) {
				CriAudioManager.Singleton.PauseAllExempt();
			}
			else {
				CriAudioManager.Singleton.UnpauseAllExempt();
			}
		}

		if (m_audioHandle != null) {
			var voice = m_audioHandle.GetVoice(m_audioId);
			if (voice != null) {
				if (pause) {
					voice.Pause(m_audioId);
				}
				else {
					voice.Unpause(m_audioId);
				}
			}
		}
		// The movie volume, the exempt sounds and the movie's voice follow every call. The player
		// itself is paused, and the quad hidden, only when the state changes while a clip is
		// Playing. For example, PauseQuad(true) on a Ready player pauses the audio but leaves
		// m_paused false.
		if (m_paused == pause) {
			return;
		}
		if (CurrentPlayer.player.status != Player.Status.Playing) {
			return;
		}
		m_paused = pause;
		if (CurrentPlayer.player != null) {
			CurrentPlayer.player.Pause(pause);
		}
		m_movieManagerParent.gameObject.SetActive(!pause);
	}

	/// <summary>
	/// Returns every prepared player and the current player to the free pool, so the next PlayQuad
	/// starts with a full pool.
	/// </summary>
	private void StopAllPlayers() {
		if (m_preparedPlayers != null) {
			while (m_preparedPlayers.Count > 0) {
				var moviePlayer = m_preparedPlayers.Dequeue();
				moviePlayer.Stop();
				m_freePlayers.Enqueue(moviePlayer);
			}
		}
		ReleaseCurrentPlayer();
	}

	public void Close() {
		StopAllPlayers();
		m_playing = false;
		T_E7B3064D.Singleton.CloseWindow("MovieWindow");
		if (m_screenFaded) {
			T_A6E913D1.Instance.m_dawnUI.UpdateFade(0f, Color.black);
			m_screenFaded = false;
		}
	}

	/// <summary>
	/// Full teardown: it clears the subtitle, closes and frees all players, and drops subscribers,
	/// the sound handle, the queue and the tween state.
	/// </summary>
	public void Reset() {
		subtitle = string.Empty;
		Close();
		OnMovieFinished = null;
		m_audioHandle = null;
		m_audioId = 0u;
		if (m_movieQueue != null) {
			m_movieQueue.Clear();
		}
		m_movieQueue = null;
		m_foregroundTween.SetDirection(true);
		m_foregroundTween.ResetToBeginning();
		m_foregroundTween.enabled = false;
		m_canSkip = false;
		m_playingEp3Ending = false;
	}
}
