/*
 * Plays one CRI cue from a scene object through CriAudioManager, as a 3D voice, a 2D voice, or
 * both with volumes split by spatial blend. Each voice is held as a token plus sound id pair that
 * PlayCriSound fills, StopCriSound and FreeToken release, and Update keeps in step with the
 * transform, blend and AISAC settings every frame. Start must run first: it captures the settings
 * ResetEmitter restores, reads the cue's attenuation distances through SetCueMinMax and may start
 * playback. Gates found on the object or its ancestors can veto a new play, and a hold flag set by
 * StopCriSound blocks plays until released.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CriAudioEmitter : MonoBehaviour
{
	public enum eCueSheet
	{
		Dialog,
		Monologue,
		SFX,
		Global,
		Music
	}

	/// <summary>
	/// When set, Update plays the cue while the listener is within the max attenuation distance and
	/// stops it outside; play-on-start clears this flag in Start and on every Update.
	/// </summary>
	[SerializeField]
	private bool m_playByDistance;

	public bool m_useSpatialBlend;

	public bool m_DontResumeIfPlayByDistance;

	public bool m_sync3DSourceWithEmitter;

	public float m_outSideConeVol;

	private float m_lastSpatialBlend;

	private eCueSheet m_initialSheet;

	private float m_initialVolume;

	private float m_initialSpatialBlend;

	[SerializeField]
	private bool m_updateAisacsInRealTime;

	/// <summary>
	/// Entries with an empty AISAC name are skipped by ApplyAisacs.
	/// </summary>
	[SerializeField]
	private T_515EE405[] m_aisacControlList;

	private const float DefaultMaxAttenuationDistance = 1f;

	private const float DefaultMinAttenuationDistance = 2f;

	/// <summary>
	/// Playback time saved when play-by-distance stops the cue out of range, used as the start time
	/// when it comes back into range.
	/// </summary>
	private long m_resumeTime;

	private string m_lastCueName;

	private List<CriAudioEmitterGate> m_gates;

	/// <summary>
	/// Registry of every enabled emitter, created by the first OnEnable and kept in step by
	/// OnEnable and OnDisable.
	/// </summary>
	public static List<CriAudioEmitter> s_emitters;

	public CriAudioManager.ePriorityLevel m_emitterPriority = CriAudioManager.ePriorityLevel.Low;

	public eCueSheet m_sheet = eCueSheet.SFX;

	[SerializeField]
	private bool m_playOnStart = true;

	/// <summary>
	/// Hold set by StopCriSound(holdStopped: true); while true PlayCriSound refuses to play unless
	/// called with resume, or until ReleaseHold clears it.
	/// </summary>
	private bool m_stopRequested;

	/// <summary>
	/// Each voice is a token plus the sound id CriAudioManager returned for it; a null token means
	/// that voice is not held.
	/// </summary>
	private CriAudioManager.PlayToken m_token3D;

	private CriAudioManager.CriPlayParams m_params3D;

	private CriAudioManager.PlayToken m_token2D;

	private CriAudioManager.CriPlayParams m_params2D;

	public string m_cueName = string.Empty;

	public float m_pitch = 1f;

	public float m_volume = 1f;

	private uint m_soundId3D;

	private uint m_soundId2D;

	[Range(0f, 1f)]
	public float m_spatialBlend = 1f;

	[HideInInspector]
	public string m_Selector = string.Empty;

	[HideInInspector]
	public string m_Label = string.Empty;

	private string m_initialCueName = string.Empty;

	private string m_initialSelector = string.Empty;

	private string m_initialLabel = string.Empty;

	private Color m_sheetColor = new Color(0f, 0f, 0f);

	public Color m_MinimumAttenuationColor = new Color(0f, 0f, 0f);

	/// <summary>
	/// Set by SetCueMinMax; the max value picks 3D or 2D playback in PlayCriSound and is the
	/// play-by-distance range.
	/// </summary>
	private float m_maxAttenuationDistance = 1f;

	private float m_minAttenuationDistance = 2f;

	[SerializeField]
	public float m_colorAlpha = 1f;

	private int m_blockIndex;

	/// <summary>
	/// Reading this has a side effect: with play-on-start also set, it clears the serialized
	/// play-by-distance flag and reports false.
	/// </summary>
	public bool isPlayByDistance
	{
		get
		{
			if (m_playOnStart && m_playByDistance)
			{
				m_playByDistance = false;
				return m_playByDistance;
			}
			return m_playByDistance;
		}
	}

	private List<CriAudioEmitterGate> Gates
	{
		get
		{
			if (m_gates == null)
			{
				m_gates = new List<CriAudioEmitterGate>();
			}
			return m_gates;
		}
	}

	public bool isPlayOnStart
	{
		get
		{
			return m_playOnStart;
		}
	}

	private void OnEnable()
	{
		if (s_emitters != null)
		{
			s_emitters.Add(this);
		}
		else
		{
			s_emitters = new List<CriAudioEmitter>();
			s_emitters.Add(this);
		}
	}

	private void OnDisable()
	{
		if (s_emitters != null)
		{
			s_emitters.Remove(this);
		}
	}

	private void Start()
	{
		// Gates on this object and its ancestors, collected once, so gates added later are not
		// seen.
		Gates.AddRange(GetComponentsInParent<CriAudioEmitterGate>());
		m_spatialBlend = Mathf.Clamp(m_spatialBlend, 0f, 1f);
		m_lastSpatialBlend = m_spatialBlend;
		m_initialSpatialBlend = m_spatialBlend;
		// Snapshot of the inspector values that ResetEmitter restores.
		m_initialCueName = m_cueName;
		m_initialLabel = m_Label;
		m_initialSelector = m_Selector;
		m_initialSheet = m_sheet;
		m_initialVolume = m_volume;
		// m_lastSpatialBlend already equals the clamped value here, so this call returns false and
		// only re-stores it.
		ClampSpatialBlend();
		SetCueMinMax();
		if (m_playOnStart)
		{
			if (m_playByDistance)
			{
				m_playByDistance = false;
			}
			if (!string.IsNullOrEmpty(m_cueName))
			{
				PlayCriSound();
			}
		}
	}

	/// <summary>
	/// Restores the settings captured in Start without touching current playback; attenuation
	/// distances are re-read only when the cue name differs.
	/// </summary>
	public void ResetEmitter()
	{
		if (m_cueName != m_initialCueName)
		{
			m_cueName = m_initialCueName;
			SetCueMinMax();
		}
		m_sheet = m_initialSheet;
		m_volume = m_initialVolume;
		m_spatialBlend = m_initialSpatialBlend;
		m_Selector = m_initialSelector;
		m_Label = m_initialLabel;
		ClampSpatialBlend();
	}

	/// <summary>
	/// Pushes this transform's position, forward cone and outside-cone volume to the 3D voice;
	/// unlike the sync in Update it leaves min/max distance alone.
	/// </summary>
	private void Update3DSource()
	{
		CriSoundInstance voice = m_token3D.GetVoice(m_soundId3D);
		if (voice != null)
		{
			voice.source3D.SetConeParameter(voice.Info3d.coneInsideAngle, voice.Info3d.coneOutsideAngle, m_outSideConeVol);
			voice.source3D.SetPosition(base.transform.position.x, base.transform.position.y, base.transform.position.z);
			voice.source3D.SetConeOrientation(base.transform.forward.x, base.transform.forward.y, base.transform.forward.z);
			voice.GetSource(m_soundId3D).player.Set3dSource(voice.source3D);
			voice.source3D.Update();
			voice.GetSource(m_soundId3D).player.Update(voice.playback);
		}
	}

	/// <summary>
	/// Resets attenuation to the defaults, then loads the cue's values when the manager exists and
	/// the cue is found in the selected sheet. Returns the cue's max distance, or -1 when defaults
	/// are kept; a cue with max 0 gets 2 and 2 and also returns -1. Example: a cue with max 30 and
	/// min 5 stores those and returns 30.
	/// </summary>
	public float SetCueMinMax()
	{
		float result = -1f;
		m_maxAttenuationDistance = 1f;
		m_minAttenuationDistance = 2f;
		if (!string.IsNullOrEmpty(m_cueName))
		{
			if (CriAudioManager.Singleton != null)
			{
				if (CriAudioManager.Singleton.Exists(m_cueName, GetCueSheetName(m_sheet)).valid)
				{
					CriAtomEx.CueInfo cueInfo = CriAudioManager.GetCueInfo(GetCueSheetName(m_sheet), m_cueName);
					m_maxAttenuationDistance = cueInfo.pos3dInfo.maxAttenuationDistance;
					m_minAttenuationDistance = cueInfo.pos3dInfo.minAttenuationDistance;
					if (m_maxAttenuationDistance == 0f)
					{
						m_maxAttenuationDistance = 2f;
						m_minAttenuationDistance = 2f;
					}
					else
					{
						result = m_maxAttenuationDistance;
					}
				}
			}
		}
		else
		{
			m_maxAttenuationDistance = 1f;
			m_minAttenuationDistance = 2f;
		}
		return result;
	}

	/// <summary>
	/// Per-frame order: play-on-start overrides play-by-distance, volumes are re-split only when
	/// the blend changed, distance play/stop runs, the 3D source is synced, then AISACs are sent.
	/// </summary>
	private void Update()
	{
		if (m_playOnStart && m_playByDistance)
		{
			m_playByDistance = false;
		}
		if (m_useSpatialBlend && ClampSpatialBlend())
		{
			ApplySpatialBlend();
		}
		if (m_playByDistance)
		{
			UpdatePlayByDistance();
		}
		if (m_sync3DSourceWithEmitter && m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
		{
			CriSoundInstance voice = m_token3D.GetVoice(m_soundId3D);
			// Min/max distance is overridden only when the cue itself has a positive max
			// attenuation distance.
			if (voice.Info3d.maxAttenuationDistance > 0f)
			{
				voice.source3D.SetMinMaxDistance(m_minAttenuationDistance, m_maxAttenuationDistance);
			}
			voice.source3D.SetConeParameter(voice.Info3d.coneInsideAngle, voice.Info3d.coneOutsideAngle, m_outSideConeVol);
			voice.source3D.SetPosition(base.transform.position.x, base.transform.position.y, base.transform.position.z);
			voice.source3D.SetConeOrientation(base.transform.forward.x, base.transform.forward.y, base.transform.forward.z);
			voice.GetSource(m_soundId3D).player.Set3dSource(voice.source3D);
			voice.source3D.Update();
			voice.GetSource(m_soundId3D).player.Update(voice.playback);
		}
		if (m_updateAisacsInRealTime)
		{
			ApplyAisacs();
		}
	}

	/// <summary>
	/// Returns true when the voices are already playing or were started, false when held, gated,
	/// without cue or manager, or when the manager gave no voice. A call while playing does not
	/// restart the cue, which is why UpdatePlayByDistance can call it every frame.
	/// </summary>
	public bool PlayCriSound(bool resume = false, float fadeTime = -1f, long startTime = 0L)
	{
		// A resume call, or CriAudioManager.startAllSounds, clears a hold set by
		// StopCriSound(holdStopped: true).
		if (m_stopRequested && resume)
		{
			m_stopRequested = false;
		}
		if (m_stopRequested)
		{
			return false;
		}
		if (CriAudioManager.Singleton != null && !string.IsNullOrEmpty(m_cueName))
		{
			// A cue different from the last one played always starts from the beginning, ignoring
			// the requested start time.
			if (string.IsNullOrEmpty(m_lastCueName) || m_lastCueName != m_cueName)
			{
				m_lastCueName = m_cueName;
				startTime = 0L;
			}
			if (m_useSpatialBlend)
			{
				// Both voices alive and not finished: nothing to start.
				if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null && !CriSoundInstance.isDonePlaying(m_token2D.GetVoice(m_soundId2D)) && !CriSoundInstance.isDonePlaying(m_token3D.GetVoice(m_soundId3D)))
				{
					return true;
				}
				// Gates only veto a new start, never a voice already playing.
				if (Gates.Count > 0 && !CriAudioEmitterGate.CanPlay(m_gates))
				{
					return false;
				}
				m_params3D.ClipName = m_cueName;
				m_params3D.cueSheet = GetCueSheetName(m_sheet);
				m_params3D.FollowObject = base.gameObject;
				m_params3D.Priority = m_emitterPriority;
				// Volume is split by blend: volume 0.8 with blend 0.25 gives 3D 0.2 and 2D 0.6.
				m_params3D.VolumeModifier = m_volume * m_spatialBlend;
				m_params3D.LoopCount = 0;
				m_params3D.Pitch = m_pitch;
				m_params3D.SpatialBlend = true;
				m_params3D.Selector = m_Selector;
				m_params3D.Label = m_Label;
				m_params2D.ClipName = m_cueName;
				m_params2D.cueSheet = GetCueSheetName(m_sheet);
				m_params2D.FollowObject = base.gameObject;
				m_params2D.Priority = m_emitterPriority;
				m_params2D.VolumeModifier = m_volume * (1f - m_spatialBlend);
				m_params2D.LoopCount = 0;
				m_params2D.Pitch = m_pitch;
				m_params2D.SpatialBlend = false;
				m_params2D.Selector = m_Selector;
				m_params2D.Label = m_Label;
				// The previous token and sound id go in; the manager returns the id of the voice
				// it now plays.
				m_soundId3D = CriAudioManager.Singleton.PlaySound(m_params3D, ref m_token3D, m_soundId3D, startTime, fadeTime);
				m_soundId2D = CriAudioManager.Singleton.PlaySound(m_params2D, ref m_token2D, m_soundId2D, startTime, fadeTime);
				if (m_token3D == null || m_token3D.GetVoice(m_soundId3D) == null)
				{
					return false;
				}
				if (m_token2D == null || m_token2D.GetVoice(m_soundId2D) == null)
				{
					return false;
				}
				ApplyAisacs();
				// Volumes are set again after play: strictly between 0 and 1 both are split, at
				// exactly 1 the 3D voice gets full volume, at 0 only the 2D voice is set; the 3D
				// source is positioned only when it is audible.
				if (m_spatialBlend > 0f && m_spatialBlend < 1f)
				{
					CriAudioManager.Singleton.SetSoundVolume(m_token3D, m_soundId3D, m_volume * m_spatialBlend);
					CriAudioManager.Singleton.SetSoundVolume(m_token2D, m_soundId2D, m_volume * (1f - m_spatialBlend));
					Update3DSource();
				}
				else if (m_spatialBlend == 1f)
				{
					CriAudioManager.Singleton.SetSoundVolume(m_token3D, m_soundId3D, m_volume);
					Update3DSource();
				}
				else
				{
					CriAudioManager.Singleton.SetSoundVolume(m_token2D, m_soundId2D, m_volume);
				}
				return true;
			}
			// Without spatial blend, a positive max attenuation distance selects the 3D voice
			// alone, otherwise the 2D voice alone; the other voice's token is freed after a
			// successful start.
			if (m_maxAttenuationDistance > 0f)
			{
				if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null && !CriSoundInstance.isDonePlaying(m_token3D.GetVoice(m_soundId3D)))
				{
					return true;
				}
				if (Gates.Count > 0 && !CriAudioEmitterGate.CanPlay(m_gates))
				{
					return false;
				}
				m_params3D.ClipName = m_cueName;
				m_params3D.cueSheet = GetCueSheetName(m_sheet);
				m_params3D.FollowObject = base.gameObject;
				m_params3D.Priority = m_emitterPriority;
				m_params3D.VolumeModifier = m_volume;
				m_params3D.LoopCount = 0;
				m_params3D.Pitch = m_pitch;
				m_params3D.SpatialBlend = true;
				m_params3D.Selector = m_Selector;
				m_params3D.Label = m_Label;
				m_soundId3D = CriAudioManager.Singleton.PlaySound(m_params3D, ref m_token3D, m_soundId3D, startTime, fadeTime);
				if (m_token3D == null || m_token3D.GetVoice(m_soundId3D) == null)
				{
					return false;
				}
				ApplyAisacs();
				FreeToken(ref m_token2D, m_soundId2D);
				Update3DSource();
			}
			else
			{
				if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && !CriSoundInstance.isDonePlaying(m_token2D.GetVoice(m_soundId2D)))
				{
					return true;
				}
				if (Gates.Count > 0 && !CriAudioEmitterGate.CanPlay(m_gates))
				{
					return false;
				}
				m_params2D.ClipName = m_cueName;
				m_params2D.cueSheet = GetCueSheetName(m_sheet);
				m_params2D.FollowObject = base.gameObject;
				m_params2D.Priority = m_emitterPriority;
				m_params2D.VolumeModifier = m_volume;
				m_params2D.LoopCount = 0;
				m_params2D.Pitch = m_pitch;
				m_params2D.SpatialBlend = false;
				m_params2D.Selector = m_Selector;
				m_params2D.Label = m_Label;
				m_soundId2D = CriAudioManager.Singleton.PlaySound(m_params2D, ref m_token2D, m_soundId2D, startTime, fadeTime);
				if (m_token2D == null || m_token2D.GetVoice(m_soundId2D) == null)
				{
					return false;
				}
				ApplyAisacs();
				FreeToken(ref m_token3D, m_soundId3D);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reports whether the blend differs from the value seen at the previous call, compared before
	/// clamping, then clamps and records it. Example: last 1.0, inspector now 1.3: returns true and
	/// stores 1.0.
	/// </summary>
	private bool ClampSpatialBlend()
	{
		bool result = m_spatialBlend != m_lastSpatialBlend;
		m_spatialBlend = Mathf.Clamp(m_spatialBlend, 0f, 1f);
		m_lastSpatialBlend = m_spatialBlend;
		return result;
	}

	/// <summary>
	/// With both voices held, re-splits the volume by blend; with either missing, both tokens are
	/// released.
	/// </summary>
	private void ApplySpatialBlend()
	{
		if (m_spatialBlend >= 0f && m_spatialBlend <= 1f)
		{
			if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
			{
				CriAudioManager.Singleton.SetSoundVolume(m_token2D, m_soundId2D, m_volume * (1f - m_spatialBlend));
				CriAudioManager.Singleton.SetSoundVolume(m_token3D, m_soundId3D, m_volume * m_spatialBlend);
			}
			else
			{
				FreeToken(ref m_token3D, m_soundId3D);
				FreeToken(ref m_token2D, m_soundId2D);
			}
		}
	}

	private void FreeToken(ref CriAudioManager.PlayToken token, uint soundId)
	{
		CriAudioManager.FreeToken(ref token, soundId);
	}

	/// <summary>
	/// A negative fadeTime frees both tokens at once; otherwise each held voice is told to fade out
	/// over fadeTime and its token reference is dropped. holdStopped blocks later plays until
	/// PlayCriSound(resume: true) or ReleaseHold.
	/// </summary>
	public void StopCriSound(bool holdStopped = false, float fadeTime = -1f)
	{
		if (fadeTime < 0f)
		{
			if (m_token3D != null)
			{
				FreeToken(ref m_token3D, m_soundId3D);
				m_token3D = null;
			}
			if (m_token2D != null)
			{
				FreeToken(ref m_token2D, m_soundId2D);
				m_token2D = null;
			}
		}
		else
		{
			if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null && fadeTime >= 0f)
			{
				m_token3D.GetVoice(m_soundId3D).Stop(m_soundId3D, fadeTime);
				m_token3D = null;
			}
			if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && fadeTime >= 0f)
			{
				m_token2D.GetVoice(m_soundId2D).Stop(m_soundId2D, fadeTime);
				m_token2D = null;
			}
		}
		if (holdStopped)
		{
			m_stopRequested = true;
		}
	}

	public void ReleaseHold()
	{
		m_stopRequested = false;
	}

	/// <summary>
	/// Compares by reference against the current 2D and 3D voices.
	/// </summary>
	public bool contains(CriSoundInstance voice)
	{
		if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && m_token2D.GetVoice(m_soundId2D) == voice)
		{
			return true;
		}
		if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null && m_token3D.GetVoice(m_soundId3D) == voice)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// In range it asks to play, resuming from the saved time unless m_DontResumeIfPlayByDistance
	/// is set. Out of range it saves the 3D voice's playback time, or the 2D one's if later, then
	/// stops without a hold.
	/// </summary>
	private void UpdatePlayByDistance()
	{
		if (CriAudioManager.Singleton != null)
		{
			if (Vector3.Distance(CriAudioManager.Singleton.m_cameraListenerPosition, base.transform.position) < m_maxAttenuationDistance)
			{
				if (!string.IsNullOrEmpty(m_cueName))
				{
					if (m_DontResumeIfPlayByDistance)
					{
						PlayCriSound();
					}
					else
					{
						long timeToGetTo = m_resumeTime;
						PlayCriSound(false, -1f, timeToGetTo);
					}
				}
			}
			else
			{
				if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
				{
					m_resumeTime = m_token3D.GetVoice(m_soundId3D).GetSource(m_soundId3D).time;
				}
				if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null && m_token2D.GetVoice(m_soundId2D).GetSource(m_soundId2D).time > m_resumeTime)
				{
					m_resumeTime = m_token2D.GetVoice(m_soundId2D).GetSource(m_soundId2D).time;
				}
				StopCriSound();
			}
		}
	}

	/// <summary>
	/// Each named AISAC is sent by cue name and sheet rather than to a specific voice.
	/// </summary>
	private void ApplyAisacs()
	{
		if (m_aisacControlList != null && m_aisacControlList.Length > 0)
		{
			for (int i = 0; i < m_aisacControlList.Length; i++)
			{
				if (!string.IsNullOrEmpty(m_aisacControlList[i].m_aisacName))
				{
					CriAudioManager.Singleton.setSoundAisac(m_cueName, GetCueSheetName(m_sheet), m_aisacControlList[i].m_aisacName, m_aisacControlList[i].m_aisacValue);
				}
			}
		}
	}

	/// <summary>
	/// Maps the enum to the sheet name the manager uses; as a side effect it clamps m_colorAlpha to
	/// 0..1 and sets m_sheetColor to the sheet's colour with that alpha. An unlisted value logs an
	/// error and returns an empty string.
	/// </summary>
	private string GetCueSheetName(eCueSheet sheet)
	{
		string result = string.Empty;
		float num = Mathf.Clamp(m_colorAlpha, 0f, 1f);
		m_colorAlpha = num;
		switch (sheet)
		{
		case eCueSheet.Dialog:
			result = "Dialogue";
			m_sheetColor = Color.yellow;
			m_sheetColor.a = num;
			break;
		case eCueSheet.Monologue:
			result = "Monologue";
			m_sheetColor = Color.blue;
			m_sheetColor.a = num;
			break;
		case eCueSheet.SFX:
			result = "SFX";
			m_sheetColor = Color.red;
			m_sheetColor.a = num;
			break;
		case eCueSheet.Global:
			result = "Global";
			m_sheetColor = Color.green;
			m_sheetColor.a = num;
			break;
		case eCueSheet.Music:
			result = "Music";
			m_sheetColor = Color.white;
			m_sheetColor.a = num;
			break;
		default:
			_1A25B0A83.T_EF48DC26.ErrorMsg("Did you forget to add this cueSheet to the list? - CriAudioEmitter");
			break;
		}
		return result;
	}

	/// <summary>
	/// Advances each held voice to its next cue block through the manager.
	/// </summary>
	public void NextBlock()
	{
		if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
		{
			CriAudioManager.Singleton.SetCueNextBlock(m_token3D.GetVoice(m_soundId3D));
		}
		if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null)
		{
			CriAudioManager.Singleton.SetCueNextBlock(m_token2D.GetVoice(m_soundId2D));
		}
	}

	/// <summary>
	/// Only the 3D voice is sent back to block 0.
	/// </summary>
	public void firstBlock()
	{
		if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
		{
			m_blockIndex = 0;
			m_token3D.GetVoice(m_soundId3D).playback.SetNextBlockIndex(m_blockIndex);
		}
	}

	/// <summary>
	/// Applies only to voices whose cue switches by selector; an empty selector or label logs a
	/// warning instead. The values go into the stored play params, but PlayCriSound rewrites those
	/// from m_Selector and m_Label, so a later restart uses those fields.
	/// </summary>
	public void ChangeSelectorLabel(string selector, string label)
	{
		if (m_token3D != null && m_token3D.GetVoice(m_soundId3D) != null)
		{
			CriAtomEx.CueType type = m_token3D.GetVoice(m_soundId3D).cueInfo.type;
			if (type == CriAtomEx.CueType.SwitchSelector || type == CriAtomEx.CueType.TrackTransitionBySelector)
			{
				if (!string.IsNullOrEmpty(selector) && !string.IsNullOrEmpty(label))
				{
					m_params3D.Selector = selector;
					m_params3D.Label = label;
					m_token3D.GetVoice(m_soundId3D).setNewValues(m_soundId3D, m_params3D);
				}
				else
				{
					_1A25B0A83.T_EF48DC26.WarningMsg("Tried to set an empty selector/Label on " + base.name + ": Check Children");
				}
			}
		}
		if (m_token2D != null && m_token2D.GetVoice(m_soundId2D) != null)
		{
			CriAtomEx.CueType type2 = m_token2D.GetVoice(m_soundId2D).cueInfo.type;
			if (type2 == CriAtomEx.CueType.SwitchSelector || type2 == CriAtomEx.CueType.TrackTransitionBySelector)
			{
				if (!string.IsNullOrEmpty(selector) && !string.IsNullOrEmpty(label))
				{
					m_params2D.Selector = selector;
					m_params2D.Label = label;
					m_token2D.GetVoice(m_soundId2D).setNewValues(m_soundId2D, m_params2D);
				}
				else
				{
					_1A25B0A83.T_EF48DC26.WarningMsg("Tried to set an empty selector/Label on " + base.name + ": Check Children");
				}
			}
		}
	}

	private void OnDestroy()
	{
		if (m_gates != null)
		{
			m_gates.Clear();
			m_gates = null;
		}
	}

	public float getEmitterVolume()
	{
		return m_volume;
	}

	/// <summary>
	/// The volume is stored only when the manager exists; with spatial blend on it is split the
	/// same way as in PlayCriSound.
	/// </summary>
	public void setEmitterVolume(float volume)
	{
		if ((bool)CriAudioManager.Singleton)
		{
			m_volume = volume;
			if (m_useSpatialBlend)
			{
				CriAudioManager.Singleton.SetSoundVolume(m_token3D, m_soundId3D, m_volume * m_spatialBlend);
				CriAudioManager.Singleton.SetSoundVolume(m_token2D, m_soundId2D, m_volume * (1f - m_spatialBlend));
			}
			else
			{
				if (m_token3D != null)
				{
					CriAudioManager.Singleton.SetSoundVolume(m_token3D, m_soundId3D, m_volume);
				}
				if (m_token2D != null)
				{
					CriAudioManager.Singleton.SetSoundVolume(m_token2D, m_soundId2D, m_volume);
				}
			}
		}
	}
}
