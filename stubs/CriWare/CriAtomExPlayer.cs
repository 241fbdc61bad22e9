// Stand-in for CRI ADX2 (CriWare audio plugin): players and playbacks keep their state (cue, volume, AISAC, paused) and play until the host ends them; nothing is heard.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CriAtomExPlayer : IDisposable
{
	public enum Status { Stop, Prep, Playing, PlayEnd, Error }

	internal sealed class Parameters
	{
		public float volume = 1f, pitch, pan3dAngle;
		public int cuePriority, voicePriority, firstBlockIndex;
		public long startTime;
		public bool loop;
		public CriAtomEx.VoiceControlMethod voiceControlMethod;
		public CriAtomEx3dSource source3d;
		public Dictionary<string, float> aisacs = new Dictionary<string, float>();
		public Dictionary<string, string> selectorLabels = new Dictionary<string, string>();

		public Parameters Copy()
		{
			var p = (Parameters)MemberwiseClone();
			p.aisacs = new Dictionary<string, float>(aisacs);
			p.selectorLabels = new Dictionary<string, string>(selectorLabels);
			return p;
		}
	}

	internal Parameters parameters = new Parameters();
	private CriAtomExAcb m_acb;
	private string m_cueName;
	private bool m_paused;
	private Status m_status = Status.Stop;
	private CriAtomExPlayback m_last = new CriAtomExPlayback(CriAtomExPlayback.invalidId);

	public bool isDisposed { get; private set; }

	public void SetCue(CriAtomExAcb acb, string name) { m_acb = acb; m_cueName = name; }
	public void SetVolume(float volume) { parameters.volume = volume; }
	public void SetPitch(float pitch) { parameters.pitch = pitch; }
	public void SetPan3dAngle(float angle) { parameters.pan3dAngle = angle; }
	public void SetAisac(string controlName, float value) { parameters.aisacs[controlName] = value; }
	public void Set3dSource(CriAtomEx3dSource source) { parameters.source3d = source; }
	public void SetStartTime(long startTimeMs) { parameters.startTime = startTimeMs; }
	public void SetFirstBlockIndex(int index) { parameters.firstBlockIndex = index; }
	public void SetSelectorLabel(string selector, string label) { parameters.selectorLabels[selector] = label; }
	public void SetCuePriority(int priority) { parameters.cuePriority = priority; }
	public void SetVoicePriority(int priority) { parameters.voicePriority = priority; }
	public void SetVoiceControlMethod(CriAtomEx.VoiceControlMethod method) { parameters.voiceControlMethod = method; }
	public void Loop(bool sw) { parameters.loop = sw; }

	// Cue, 3D source and every parameter go back to their defaults; playing sounds keep theirs until updated.
	public void ResetParameters() { parameters = new Parameters(); }

	public CriAtomExPlayback Start()
	{
		m_paused = false;
		CriAtomExAcb acb = m_acb;
		bool found = false;
		CriAtomEx.CueInfo info = default(CriAtomEx.CueInfo);
		if (!isDisposed && !string.IsNullOrEmpty(m_cueName))
		{
			if (acb != null) found = acb.GetCueInfo(m_cueName, out info);
			else
				foreach (CriAtomExAcb loaded in CriAtom.LoadedAcbs())
					if (loaded.GetCueInfo(m_cueName, out info)) { acb = loaded; found = true; break; }
		}
		if (!found)
		{
			m_status = Status.Error;
			return m_last = new CriAtomExPlayback(CriAtomExPlayback.invalidId);
		}
		// The status goes straight to Playing here, whereas the plugin's player passes through
		// Prep while the cue's data is readied.
		m_status = Status.Playing;
		return m_last = CriAtomExPlayback.Begin(this, acb, info, parameters.Copy());
	}

	public void Stop()
	{
		CriAtomExPlayback.EndAll(this);
		m_paused = false;
		m_status = Status.Stop;
	}

	public void Pause(bool sw)
	{
		m_paused = sw;
		foreach (CriAtomExPlayback pb in CriAtomExPlayback.Of(this)) pb.Pause(sw);
	}

	public bool IsPaused() { return m_paused; }

	public void Update(CriAtomExPlayback playback) { playback.Apply(this, parameters); }

	public void UpdateAll()
	{
		foreach (CriAtomExPlayback pb in CriAtomExPlayback.Of(this)) pb.Apply(this, parameters);
	}

	public long GetTime() { return m_last.GetTime(); }

	public Status GetStatus()
	{
		if (m_status == Status.Playing && CriAtomExPlayback.Of(this).Count == 0) m_status = Status.PlayEnd;
		return m_status;
	}

	public void Dispose()
	{
		if (isDisposed) return;
		Stop();
		isDisposed = true;
	}
}

public struct CriAtomExPlayback
{
	public enum Status { Prep = 1, Playing, Removed }

	public const uint invalidId = uint.MaxValue;

	private sealed class State
	{
		public CriAtomExPlayer player;
		public CriAtomExAcb acb;
		public CriAtomEx.CueInfo cue;
		public CriAtomExPlayer.Parameters parameters;
		public bool paused;
		public long elapsedMs;
		public float resumedAt;
		public int block, nextBlock = -1;
	}

	// Live playbacks in start order.
	private static readonly List<KeyValuePair<uint, State>> s_live = new List<KeyValuePair<uint, State>>();
	private static uint s_nextId;

	public uint id { get; private set; }

	public CriAtomExPlayback(uint id) { this.id = id; }

	private State state
	{
		get
		{
			foreach (var kv in s_live) if (kv.Key == id) return kv.Value;
			return null;
		}
	}

	internal static CriAtomExPlayback Begin(CriAtomExPlayer player, CriAtomExAcb acb, CriAtomEx.CueInfo cue, CriAtomExPlayer.Parameters parameters)
	{
		if (++s_nextId == invalidId || s_nextId == 0) s_nextId = 1;
		var s = new State { player = player, acb = acb, cue = cue, parameters = parameters, elapsedMs = parameters.startTime, resumedAt = Time.unscaledTime };
		s.block = cue.numBlocks > 0 ? Math.Max(0, Math.Min(parameters.firstBlockIndex, cue.numBlocks - 1)) : -1;
		s_live.Add(new KeyValuePair<uint, State>(s_nextId, s));
		return new CriAtomExPlayback(s_nextId);
	}

	internal static List<CriAtomExPlayback> Of(CriAtomExPlayer player)
	{
		var list = new List<CriAtomExPlayback>();
		foreach (var kv in s_live) if (kv.Value.player == player) list.Add(new CriAtomExPlayback(kv.Key));
		return list;
	}

	internal static void Reset() { s_live.Clear(); }

	internal static void EndAll(CriAtomExPlayer player) { s_live.RemoveAll(kv => kv.Value.player == player); }
	internal static void EndAll(CriAtomExAcb acb) { s_live.RemoveAll(kv => kv.Value.acb == acb); }

	internal void Apply(CriAtomExPlayer player, CriAtomExPlayer.Parameters parameters)
	{
		State s = state;
		if (s != null && s.player == player) s.parameters = parameters.Copy();
	}

	public Status status { get { return GetStatus(); } }
	/// <summary>
	/// A live playback reports Playing from the first call, unlike the plugin, which reports Prep
	/// while a playback is still being prepared.
	/// </summary>
	public Status GetStatus() { return state != null ? Status.Playing : Status.Removed; }

	public long time { get { return GetTime(); } }

	public long GetTime()
	{
		State s = state;
		if (s == null) return -1;
		return s.paused ? s.elapsedMs : s.elapsedMs + (long)((Time.unscaledTime - s.resumedAt) * 1000f);
	}

	public int GetCurrentBlockIndex() { State s = state; return s != null ? s.block : -1; }

	public void SetNextBlockIndex(int index) { State s = state; if (s != null) s.nextBlock = index; }

	public void Stop() { uint me = id; s_live.RemoveAll(kv => kv.Key == me); }

	public void Pause(bool sw)
	{
		State s = state;
		if (s == null || s.paused == sw) return;
		if (sw) s.elapsedMs = GetTime(); else s.resumedAt = Time.unscaledTime;
		s.paused = sw;
	}

	public bool IsPaused() { State s = state; return s != null && s.paused; }

	// Host side: what is playing, with the values last applied to it, and the means to end it.
	public static List<CriAtomExPlayback> Playing()
	{
		var list = new List<CriAtomExPlayback>();
		foreach (var kv in s_live) list.Add(new CriAtomExPlayback(kv.Key));
		return list;
	}

	public string cueName { get { State s = state; return s != null ? s.cue.name : null; } }
	public CriAtomEx.CueInfo cueInfo { get { State s = state; return s != null ? s.cue : default(CriAtomEx.CueInfo); } }
	public CriAtomExAcb acb { get { State s = state; return s != null ? s.acb : null; } }
	public CriAtomExPlayer player { get { State s = state; return s != null ? s.player : null; } }
	public float volume { get { State s = state; return s != null ? s.parameters.volume : 0f; } }
	public float pitch { get { State s = state; return s != null ? s.parameters.pitch : 0f; } }
	public bool loop { get { State s = state; return s != null && s.parameters.loop; } }
	public int nextBlockIndex { get { State s = state; return s != null ? s.nextBlock : -1; } }
	public CriAtomEx3dSource source3d { get { State s = state; return s != null ? s.parameters.source3d : null; } }

	public float GetAisac(string controlName)
	{
		State s = state;
		return s != null && s.parameters.aisacs.TryGetValue(controlName, out float v) ? v : 0f;
	}

	public string GetSelectorLabel(string selector)
	{
		State s = state;
		return s != null && s.parameters.selectorLabels.TryGetValue(selector, out string v) ? v : null;
	}

	// The host says the current block finished: playback moves to the block set by SetNextBlockIndex.
	public void EnterNextBlock()
	{
		State s = state;
		if (s == null || s.nextBlock < 0) return;
		s.block = s.nextBlock;
		s.nextBlock = -1;
	}

	// The host says the cue ended.
	public void End() { Stop(); }

	public static int EndCue(string cueName) { return s_live.RemoveAll(kv => kv.Value.cue.name == cueName); }
}

public class CriAtomEx3dSource : IDisposable
{
	public Vector3 position { get; private set; }
	public Vector3 coneOrientation { get; private set; }
	public float coneInsideAngle { get; private set; }
	public float coneOutsideAngle { get; private set; }
	public float coneOutsideVolume { get; private set; }
	public float minDistance { get; private set; }
	public float maxDistance { get; private set; }
	public int updateCount { get; private set; }
	public bool isDisposed { get; private set; }

	public CriAtomEx3dSource() { ResetParameters(); }

	public void SetPosition(float x, float y, float z) { position = new Vector3(x, y, z); }
	public void SetConeOrientation(float x, float y, float z) { coneOrientation = new Vector3(x, y, z); }

	public void SetConeParameter(float insideAngle, float outsideAngle, float outsideVolume)
	{
		coneInsideAngle = insideAngle; coneOutsideAngle = outsideAngle; coneOutsideVolume = outsideVolume;
	}

	public void SetMinMaxDistance(float minDistance, float maxDistance) { this.minDistance = minDistance; this.maxDistance = maxDistance; }

	public void ResetParameters()
	{
		position = coneOrientation = Vector3.zero;
		coneInsideAngle = coneOutsideAngle = 360f;
		coneOutsideVolume = 0f;
		minDistance = maxDistance = 0f;
	}

	/// <summary>
	/// This Update only counts calls, whereas in the plugin Update is what applies the set
	/// position, cone and distances to the sounds.
	/// </summary>
	public void Update() { updateCount++; }
	public void Dispose() { isDisposed = true; }
}

public class CriAtomEx3dListener : IDisposable
{
	public Vector3 position { get; private set; }
	public Vector3 front { get; private set; } = new Vector3(0f, 0f, 1f);
	public Vector3 top { get; private set; } = new Vector3(0f, 1f, 0f);
	public int updateCount { get; private set; }

	public void SetPosition(float x, float y, float z) { position = new Vector3(x, y, z); }

	public void SetOrientation(float fx, float fy, float fz, float tx, float ty, float tz)
	{
		front = new Vector3(fx, fy, fz);
		top = new Vector3(tx, ty, tz);
	}

	/// <summary>
	/// This Update only counts calls, whereas in the plugin Update is what applies the set position
	/// and orientation.
	/// </summary>
	public void Update() { updateCount++; }
	public void Dispose() { }
}
