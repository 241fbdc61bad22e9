/*
 * Drives one cue on a CriAtomSource through a status machine advanced by repeated Frame calls.
 * setNewValues resolves a cue through CriAudioManager and loads it onto the source with its
 * volume, pitch, priority, AISAC, selector and loop count; Play starts whatever cue the source
 * holds. Stop, Manager_Stop or isDonePlaying seeing the engine stopped moves it to kStopping,
 * whose fade-out ends in kWaiting with the source and 3D source reset. Fades are either stepped
 * per Frame or timed in unscaled seconds, depending on the fade time passed, and seeks stop and
 * restart the cue from a start time and block index.
 */
using UnityEngine;
using _15C6DD6D9;

/// <summary>
/// Wraps one sound cue on a CriAtomSource source. Every public control call takes the token returned
/// by the last Play and is ignored when it no longer matches.
/// </summary>
public class CriSoundInstance : ScriptableObject
{
    /// <summary>
    /// Frame acts only on kStarting, kPlaying and kStopping; kPaused, kWaiting and kFading are left
    /// as they are until a public call changes them.
    /// </summary>
    public enum ePlayStatus
    {
        kWaiting,
        kStarting,
        kPlaying,
        kPaused,
        kStopping,
        kFading
    }

    public enum eFadeDirection
    {
        kFadeUp,
        kFadeDown
    }


    #region Properties

    public int LoopCount { get; set; }

    public CriAtomExPlayback playback { get; set; }

    public CriAtomEx.CueInfo cueInfo { get; set; }

    #endregion
	
	#region 3DSound
	public CriAtomEx.CuePos3dInfo Info3d { get; set; }
	/// <summary>
	/// Set by StartFade: kFadeUp only when the target volume is exactly 1.0, kFadeDown for any
	/// other target.
	/// </summary>
	private CriSoundInstance.eFadeDirection m_fadeDirection = eFadeDirection.kFadeDown;
	
	#endregion

    public ePlayStatus PlayState { get { return m_playStatus; } }

    /// <summary>
    /// Generated tokens are never 0; Init and a Play with a mismatched token set it to 0, after
    /// which only 0 passes isValid.
    /// </summary>
    private uint Token
    {
        get;
        set;
    }

    private CriAtomSource m_audioSource;
    public CriAtomSource AudioSource
    {
        // When no source is assigned, this schedules the object for destruction through Unity's
        // Destroy and still returns null, so callers test the result.
        private get
        {
            if (this.m_audioSource == null)
            {
                Destroy(this);
            }
            return m_audioSource;
        }
        set { m_audioSource = value; }
    }
	
	public CriAtomEx3dSource source3D{get{return m_source3D;} private set {m_source3D = value;}}
	private CriAtomEx3dSource m_source3D;
	
    private float m_fadeTimer;
    private float m_fadeDuration;
    public bool m_isActive;
    private long m_lastTime;
    private float m_targetVolume;
    private ePlayStatus m_playStatus;
    /// <summary>
    /// Remembered by Pause so Unpause can resume a stepped fade-in as kStarting rather than
    /// kPlaying.
    /// </summary>
    private ePlayStatus m_statusBeforePause = ePlayStatus.kWaiting;
    private const float kFadeInTime = 0.3f;
    private const float kFadeOutTime = 0.3f;
    /// <summary>
    /// 1 means full target volume; timed fade-ins raise it from 0, and stops lower it toward 0
    /// before the source is stopped.
    /// </summary>
    private float m_fadeProgress = 1.0f;
    private float m_fadeSpeed = 1.0f;
    private float m_previousVolume = 1.0f;

    public int nextBlockIndex { get; private set; }
    public string Selector { get; private set; }
    public string Label { get; private set; }

    public CriAudioManager.ePriorityLevel m_priority = CriAudioManager.ePriorityLevel.Low;


    /// <summary>
    /// Shared by every instance, so tokens differ across instances until the uint counter wraps.
    /// </summary>
    private static uint s_tokenCounter = 0;
    public DialogNodes.MediaAssetNode audioClip
    {
        get;
        private set;
    }

    /// <summary>
    /// Stepped fade-ins reach the target volume in this many Frame calls.
    /// </summary>
    private int m_fadeInSteps = 3;

    /// <summary>
    /// Gives each new instance a nonzero token before Init can reset it.
    /// </summary>
    public CriSoundInstance()
    {
        GenerateToken();
    }

    /// <summary>
    /// Returns without touching anything when no source is assigned; otherwise creates and attaches
    /// the 3D source once, copies the manager's default loop, priority, volume and pitch, and
    /// clears cue, selector, label, block index and fade state.
    /// </summary>
    public void Init()
    {
        if (AudioSource == null)
        {
            return;
        }

        if (source3D == null)
        {
            source3D = new CriAtomEx3dSource();
            AudioSource.player.Set3dSource(source3D);
        }

        AudioSource.loop = CriAudioManager.Singleton.DefLoop;
        AudioSource.player.SetCuePriority(CriAudioManager.Singleton.DefPriority);
        AudioSource.volume = CriAudioManager.Singleton.DefVolume;
        AudioSource.pitch = CriAudioManager.Singleton.DefPitch;
        AudioSource.cueName = string.Empty;
        AudioSource.player.SetVoiceControlMethod(CriAtomEx.VoiceControlMethod.PreferFirst);

        LoopCount = 0;

        m_lastTime = 0;
        m_fadeProgress = 1.0f;
        m_targetVolume = 1.0f;
        m_previousVolume = 1.0f;
        m_fadeSpeed = 0.3f;
        m_playStatus = ePlayStatus.kWaiting;
        // After Init the caller must pass 0 to Play to get a live token.
        Token = 0;

        Selector = string.Empty;
        Label = string.Empty;
        nextBlockIndex = -1;
        m_priority = CriAudioManager.ePriorityLevel.Low;
        audioClip = null;
    }

    /// <summary>
    /// In kStopping, loop counting and the fade-out both run in the same call.
    /// </summary>
    public void Frame()
    {
        switch (m_playStatus)
        {
            case ePlayStatus.kStarting:
                UpdateFadeIn();
                break;

            case ePlayStatus.kPlaying:
                UpdatePlaying();
                break;

            case ePlayStatus.kStopping:
                UpdatePlaying();
                UpdateStopping();
                break;
        }
    }

    private void UpdateFadeIn()
    {
        if (!AudioSource)
            return;

        if (m_fadeInSteps > 0)
        {
            // Example with target 1: volume goes 0.333, then 0.667, and the third call would reach
            // 1.0, so it clamps to the target and switches to kPlaying.
            float increment = m_targetVolume / (float)m_fadeInSteps;

            if ((AudioSource.volume + increment) >= m_targetVolume)
            {
                AudioSource.volume = m_targetVolume;
                m_playStatus = ePlayStatus.kPlaying;
            }
            else
            {
                increment = AudioSource.volume + increment;
                AudioSource.volume = increment;
            }

            AudioSource.player.UpdateAll();
        }
    }

    /// <summary>
    /// Starts the source at volume 0. A positive fadeTime gives a timed fade over that many
    /// unscaled seconds, run by UpdatePlaying under kPlaying; otherwise kStarting hands the fade to
    /// the stepped UpdateFadeIn.
    /// </summary>
    private void StartPlayback(float fadeTime = -1.0f)
    {
        if (!AudioSource)
            return;

        // Any nonzero LoopCount enables looping; negative values are never counted down, so they
        // loop until stopped.
        if (LoopCount > 0 || LoopCount < 0)
        {
            AudioSource.loop = true;
        }
        else
        {
            AudioSource.loop = false;
        }

        m_previousVolume = AudioSource.volume;
        AudioSource.volume = 0.0f;

        m_fadeTimer = 0.0f;
        m_fadeDuration = fadeTime > 0 ? fadeTime : 0.0f;
        if (fadeTime > 0)
        {
            AudioSource.volume = m_fadeTimer / m_fadeDuration;
        }

        playback = AudioSource.Play();
        m_isActive = true;

        cueInfo = CriAudioManager.GetCueInfo(AudioSource.cueSheet, AudioSource.cueName);

		Info3d=cueInfo.pos3dInfo;

        if (fadeTime <= 0)
        {
            m_playStatus = ePlayStatus.kStarting;
        }
        else
        {
            m_playStatus = ePlayStatus.kPlaying;
        }

        AudioSource.player.UpdateAll();
    }

    /// <summary>
    /// On a match, starts playback and replaces Token with a fresh one, which the caller must use
    /// from then on; the old token stops matching.
    /// </summary>
    public uint Play(uint token, float fadeTime = -1f)
    {
        if (isValid(token) == true)
        {
            StartPlayback(fadeTime);
            return GenerateToken();
        }

        // A mismatch returns 0 and also makes 0 the current token.
        Token = 0;
        return Token;
    }

    /// <summary>
    /// A negative fadeTime, the default, selects the stepped fade-out in UpdateStopping; 0 stops on
    /// the next Frame; a positive value fades over that many unscaled seconds.
    /// </summary>
    public void Stop(uint token, float fadeTime = -1.0f)
    {
        if (isValid(token) == true)
        {
            m_playStatus = ePlayStatus.kStopping;
            m_fadeTimer = fadeTime;
            m_fadeDuration = fadeTime;
        }
    }

    public void Pause(uint token)
    {
        if (!AudioSource)
            return;

        // Ignored while stopping; a repeated Pause keeps the status recorded by the first one.
        if (isValid(token) == true && PlayState != ePlayStatus.kStopping)
        {
            AudioSource.Pause(true);
            if (m_playStatus != ePlayStatus.kPaused)
                m_statusBeforePause = m_playStatus;
            m_playStatus = ePlayStatus.kPaused;
        }
    }

    public bool isPaused()
    {
        if (!AudioSource)
            return false;

        return AudioSource.IsPaused();
    }

    public void Unpause(uint token)
    {
        if (!AudioSource)
            return;

        if (isValid(token) == true)
        {
            if (AudioSource.IsPaused() == true)
            {
                AudioSource.Pause(false);
            }

            // A stepped fade-in interrupted by Pause resumes as kStarting; otherwise any status
            // except kStopping becomes kPlaying.
            if (m_playStatus == ePlayStatus.kPaused && m_statusBeforePause == ePlayStatus.kStarting)
            {
                m_playStatus = ePlayStatus.kStarting;
            }
            else if (m_playStatus != ePlayStatus.kStopping)
            {
                m_playStatus = ePlayStatus.kPlaying;
            }
        }
    }

    /// <summary>
    /// A null instance or one without a source also counts as done. When the engine reports Stop,
    /// PlayEnd or Error this forces kStopping, so the instance's next Frame runs the stop cleanup.
    /// </summary>
    public static bool isDonePlaying(CriSoundInstance instance)
    {
        if (instance != null && (instance.AudioSource))
        {
            if (instance.AudioSource.status == CriAtomSource.Status.Stop || instance.AudioSource.status == CriAtomSource.Status.PlayEnd || instance.AudioSource.status == CriAtomSource.Status.Error)
            {
                instance.m_playStatus = ePlayStatus.kStopping;
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    public bool IsState(ePlayStatus state)
    {
        return (m_playStatus == state);
    }

    private void UpdatePlaying()
    {
        if (!AudioSource)
            return;

        // A drop in AudioSource.time means the cue wrapped to its start. Example: LoopCount 2
        // reaches 0 on the second wrap, looping is then turned off and that third pass plays to
        // the end.
        if (LoopCount > 0)
        {
            if (AudioSource.time < m_lastTime && LoopCount > 0)
            {
                LoopCount--;
            }

            if (LoopCount == 0)
            {
                AudioSource.loop = false;
            }

            m_lastTime = AudioSource.time;
        }
        
        // Only timed fade-ins run here; during kStopping this is skipped. Example: fadeTime 0.3
        // with 0.15 unscaled seconds elapsed gives volume target * 0.5.
        if (m_fadeDuration > 0 && IsState(ePlayStatus.kPlaying))
        {
            m_fadeTimer += Time.unscaledDeltaTime;
            m_fadeProgress = m_fadeTimer / m_fadeDuration;
            if (m_fadeProgress >= 1.0f)
            {
                m_fadeProgress = 1.0f;
                m_fadeTimer = 0;
                m_fadeDuration = 0;
                AudioSource.volume = m_targetVolume;
            }
            else
            {
                AudioSource.volume = m_targetVolume * m_fadeProgress;
            }
        }
    }

    /// <summary>
    /// Both branches end the same way once progress reaches 0: status back to kWaiting, the source
    /// stopped, player and 3D source parameters reset and reapplied, and fade state cleared for
    /// reuse.
    /// </summary>
    private void UpdateStopping()
    {
        if (!AudioSource)
            return;

        // Stepped fade-out, chosen by a negative fade time: progress drops 0.3 per Frame, from 1
        // to 0.7, 0.4, 0.1, then -0.2 stops it on the fourth call.
        if (m_fadeTimer < 0.0f)
        {
            m_fadeProgress -= 0.3f;
            if (m_fadeProgress <= 0)
            {
                m_playStatus = ePlayStatus.kWaiting;
                AudioSource.Stop();

                AudioSource.player.ResetParameters();

                source3D.ResetParameters();
                AudioSource.player.Update(playback);
                AudioSource.player.Set3dSource(source3D);
                source3D.Update();

                m_isActive = false;
                m_fadeProgress = 1.0f;
                m_fadeTimer = 0.0f;
                m_fadeDuration = 0.0f;
            }
            else
            {
                AudioSource.volume = m_targetVolume * m_fadeProgress;
                AudioSource.player.UpdateAll();
            }
        }
        else
        {
            m_fadeTimer -= Time.unscaledDeltaTime;
            // A zero duration forces progress to -1, so a fade time of 0 stops on the first Frame.
            if (m_fadeDuration != 0)
            {
                m_fadeProgress = m_fadeTimer / m_fadeDuration;
            }
            else
            {
                m_fadeProgress = -1.0f;
            }

            if (m_fadeProgress <= 0)
            {
                m_playStatus = ePlayStatus.kWaiting;
                AudioSource.Stop();
                AudioSource.player.ResetParameters();

                source3D.ResetParameters();
                AudioSource.player.Update(playback);
                AudioSource.player.Set3dSource(source3D);

                m_isActive = false;
                m_fadeProgress = 1.0f;
                m_fadeTimer = 0.0f;
                m_fadeDuration = 0.0f;
            }
            else
            {
                AudioSource.volume = m_targetVolume * m_fadeProgress;
                AudioSource.player.UpdateAll();
            }
        }
    }

    public void SetPitch(uint token, float pitch)
    {
        if (isValid(token) == true && AudioSource != null)
        {
            AudioSource.pitch = pitch;
        }
    }
	
	/// <summary>
	/// Only acts from kPlaying; a fadeSpeed of -1, the default, means 0.3.
	/// </summary>
	private void StartFade(float targetVolume, float fadeSpeed = -1.0f)
	{
		if (m_playStatus == ePlayStatus.kPlaying)
		{
			m_playStatus = ePlayStatus.kFading;
			if (targetVolume == 1.0f)
			{
				m_fadeDirection = CriSoundInstance.eFadeDirection.kFadeUp;
			}
			else
			{
				m_fadeDirection = CriSoundInstance.eFadeDirection.kFadeDown;
			}
			
			m_targetVolume = targetVolume;
			if (fadeSpeed != -1.0f)
			{
				m_fadeSpeed = fadeSpeed;
			}
			else
			{
				m_fadeSpeed = 0.3f;
			}
		}
	}

    public void SetVolume(uint token, float volume)
    {
        if (isValid(token) == true && AudioSource != null)
        {
            // Also becomes the fade target, so later timed fades and stepped fade-outs scale
            // against this volume.
            m_fadeProgress = volume;
            AudioSource.volume = volume;
            m_targetVolume = volume;
            AudioSource.player.UpdateAll();
        }
    }

    public void AdvancePlayingSound(uint token, long time)
    {
        if (!AudioSource)
            return;

        if (isValid(token) == false)
            return;

        // isDonePlaying may switch the status to kStopping, in which case the kPlaying check skips
        // the seek.
        if (isDonePlaying(this) == false && m_playStatus == ePlayStatus.kPlaying)
        {
            long cue_length = cueInfo.length;
            long pos = AudioSource.time;
            // A negative cue length is treated as unknown, so the jump is always attempted; a jump
            // to or past the end stops the sound with the stepped fade-out instead.
            if (0 > cue_length || pos + time < cueInfo.length)
            {
                SetTime(Token, pos + time);
            }
            else
            {
                Manager_Stop();
            }
        }
    }

    /// <summary>
    /// Negative times are ignored. While playing, this seeks by stopping and restarting from the
    /// given start time with a 0.3 second timed fade-in; otherwise it only stores the start time
    /// for the next Play.
    /// </summary>
    public void SetTime(uint token, long time)
    {
        if (isValid(token) == true && AudioSource != null)
        {
            if (time < 0)
                return;

            if (isDonePlaying(this) == false && m_playStatus == ePlayStatus.kPlaying)
            {
                long cue_length = cueInfo.length;
                long pos = AudioSource.time;

                if (0 > cue_length || time < cueInfo.length)
                {
                    int blockIndex = -1;
                    // A pending index from setBlockIndex wins only when above 0; otherwise the
                    // playback's current block is used, and a negative result leaves the first
                    // block unset.
                    if (nextBlockIndex > 0)
                    {
                        blockIndex = nextBlockIndex;
                    }
                    else
                    {
                        blockIndex = playback.GetCurrentBlockIndex();
                    }

                    AudioSource.Stop();
                    if (blockIndex >= 0)
                    {
                        AudioSource.player.SetFirstBlockIndex(blockIndex);
                    }
                    AudioSource.startTime = (int)time;
                    SetSelectorLabel(Selector, Label);

                    StartPlayback(0.3f);
                }
                else if (CriAudioManager.IsExemptCue(cueInfo.name) == false)
                {
                    Manager_Stop();
                }
            }
            else
            {
                AudioSource.startTime = (int)time;
            }
        }
    }

    /// <summary>
    /// Takes no token, so it applies to whatever cue the source currently holds.
    /// </summary>
    public void SetPan(float angle)
    {
        if (AudioSource != null)
        {
            AudioSource.pan3dAngle = angle;
        }
    }

    /// <summary>
    /// Only names in the cue's usable AISAC list are applied, and every matching entry is set;
    /// without a cue sheet it returns before updating the player.
    /// </summary>
    public void setAisacValue(uint token, string aisacName, float value)
    {
        if (!AudioSource)
            return;

        if (isValid(token) == true && !string.IsNullOrEmpty(aisacName))
        {
            CriAtomExAcb temp;

            if (!string.IsNullOrEmpty(AudioSource.cueSheet))
            {
                temp = CriAtom.GetAcb(AudioSource.cueSheet);
            }
            else
            {
                return;
            }

            CriAtomEx.AisacControlInfo[] list = temp.GetUsableAisacControlList(cueInfo.name);

            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].name == aisacName)
                {
                    AudioSource.player.SetAisac(list[i].name, value);
                }
            }

            AudioSource.player.UpdateAll();
        }
    }

    /// <summary>
    /// Looks the clip up through CriAudioManager and, when found, loads the resolved cue name and
    /// sheet onto the source with the given volume, pitch, priority, AISAC, selector and loop
    /// count. Volume also becomes the fade target. Looping is turned off here and set again from
    /// LoopCount by StartPlayback.
    /// </summary>
    public void setNewValues(uint token, CriAudioManager.CriPlayParams playParams)
    {
        if (isValid(token) == true)
        {
            if (AudioSource == null)
            {
                return;
            }

            CriAudioManager.CriAudioInfo temp = CriAudioManager.Singleton.Exists(playParams.ClipName, playParams.cueSheet);

            if (temp.valid)
            {
                playParams.ClipName = temp.name;
                playParams.cueSheet = temp.Sheet;
                audioClip = playParams.AudioClip;
                CriAtomExAcb temp2 = CriAtom.GetAcb(playParams.cueSheet);

                cueInfo = CriAudioManager.GetCueInfo(playParams.cueSheet, playParams.ClipName);
                playParams.ClipID = cueInfo.id;

                AudioSource.gameObject.SetActive(true);
                AudioSource.loop = false;
                AudioSource.cueName = playParams.ClipName;
                AudioSource.cueSheet = playParams.cueSheet;
                AudioSource.volume = playParams.VolumeModifier;
                m_targetVolume = playParams.VolumeModifier;
                AudioSource.pitch = playParams.Pitch;

                // The local position is zeroed below either way, so a followed sound sits at the
                // follow object's origin.
                if (playParams.FollowObject != null)
                {
                    AudioSource.gameObject.transform.parent = playParams.FollowObject.transform;
                }
                m_priority = playParams.Priority;

                // High, Medium and Low map to priority 2, 1 and 0 for both cue and voice; any
                // other value keeps the current priorities.
                switch (m_priority)
                {
                    case CriAudioManager.ePriorityLevel.High:
                        AudioSource.player.SetCuePriority(2);
                        AudioSource.player.SetVoicePriority(2);
                        break;
                    case CriAudioManager.ePriorityLevel.Medium:
                        AudioSource.player.SetCuePriority(1);
                        AudioSource.player.SetVoicePriority(1);
                        break;
                    case CriAudioManager.ePriorityLevel.Low:
                        AudioSource.player.SetCuePriority(0);
                        AudioSource.player.SetVoicePriority(0);
                        break;
                }

                AudioSource.gameObject.transform.localPosition = Vector3.zero;

                CriAtomEx.CueInfo temp3 = cueInfo;
                // A cue with a maximum attenuation distance of 0 is always played without 3D
                // positioning, whatever SpatialBlend says.
                if (temp3.pos3dInfo.maxAttenuationDistance == 0)
                {
                    AudioSource.use3dPositioning = false;
                }
                else
                {
                    AudioSource.use3dPositioning = playParams.SpatialBlend;
                }

                if (!string.IsNullOrEmpty(playParams.AisacName))
                {
                    CriAtomEx.AisacControlInfo[] taisalist = temp2.GetUsableAisacControlList(cueInfo.name);
                    // Unlike setAisacValue, only the first matching AISAC name is set.
                    for (int l = 0; l < taisalist.Length; l++)
                    {
                        if (taisalist[l].name == playParams.AisacName)
                        {
                            AudioSource.player.SetAisac(taisalist[l].name, playParams.AisacValue);
                            break;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(playParams.Selector) && !string.IsNullOrEmpty(playParams.Label))
                {
                    SetSelectorLabel(playParams.Selector, playParams.Label);
                }

                LoopCount = playParams.LoopCount;
            }
            else
            {
                _1A25B0A83.T_EF48DC26.WarningMsg("setValues(criPlayerPerams t) with " + playParams.cueSheet + " and " + playParams.ClipName + " Cuesheet does not exist: Check Banks");
            }
        }
        // Flushes to the player even when the token did not match.
        if (AudioSource)
            AudioSource.player.UpdateAll();
    }

    public void SetSelectorLabel(string selector, string label)
    {
        if (!AudioSource)
            return;

        if (!string.IsNullOrEmpty(selector) && !string.IsNullOrEmpty(label))
        {
            AudioSource.player.SetSelectorLabel(selector, label);
            Selector = selector;
            Label = label;
            AudioSource.player.UpdateAll();
        }
    }

    public void setBlockIndex(uint token, int blockIndex)
    {
        // Checked before the token, so a playback with no current block drops the call even for a
        // valid token.
        if (playback.GetCurrentBlockIndex() < 0)
            return;

        if (isValid(token) == true)
        {
            playback.SetNextBlockIndex(blockIndex);
            // Stored so SetTime can restart from this block.
            nextBlockIndex = blockIndex;
        }
    }

    private uint GenerateToken()
    {
        s_tokenCounter++;
        // Skips 0 after a wrap so 0 stays free as the cleared-token value.
        if (s_tokenCounter == 0)
        {
            s_tokenCounter = 1;
        }

        Token = s_tokenCounter;

        return s_tokenCounter;
    }

    public bool isValid(uint token)
    {
        if (token == Token)
            return true;

        return false;
    }

    /// <summary>
    /// Unlike Manager_GetSource, returns null on a token mismatch.
    /// </summary>
    public CriAtomSource GetSource(uint token)
    {
        if (isValid(token))
            return AudioSource;

        return null;
    }

    public CriAtomSource Manager_GetSource()
    {
        return AudioSource;
    }

    public uint Manager_GetToken()
    {
        return Token;
    }

    /// <summary>
    /// Unlike Stop, takes no token; fade times are set only when a source exists, though the status
    /// changes either way.
    /// </summary>
    public void Manager_Stop(float fadeTime = -1.0f)
    {
        m_playStatus = ePlayStatus.kStopping;
        if (AudioSource != null)
        {
            m_fadeTimer = fadeTime;
            m_fadeDuration = fadeTime;
        }
    }

    void OnDestroy()
    {
        Dispose3DSource();
    }

    /// <summary>
    /// Also called from OnDestroy; a second call does nothing because the field is nulled after
    /// disposal.
    /// </summary>
    public void Dispose3DSource()
    {
        if (source3D != null)
        {
            source3D.Dispose();
            source3D = null;
        }

    }
}
