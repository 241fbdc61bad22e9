// Stand-in for CRI ADX2 (CriWare audio plugin): cue and game-variable types, categories; values are kept, nothing is heard.
using System.Collections.Generic;

public static class CriAtomEx
{
	public enum CueType
	{
		Polyphonic, Sequential, Shuffle, Random, RandomNoRepeat, SwitchGameVariable, ComboSequential, SwitchSelector, TrackTransitionBySelector
	}

	public enum VoiceControlMethod { PreferLast, PreferFirst }

	public struct AisacControlInfo
	{
		public string name;
		public uint id;
	}

	public struct CuePos3dInfo
	{
		public float coneInsideAngle;
		public float coneOutsideAngle;
		public float minAttenuationDistance;
		public float maxAttenuationDistance;
	}

	public struct GameVariableInfo
	{
		public string name;
		public uint id;
		public float gameValue;
	}

	// length is in milliseconds, -1 for a cue that loops for ever.
	public struct CueInfo
	{
		public int id;
		public CueType type;
		public string name;
		public string userData;
		public long length;
		public ushort numBlocks;
		public ushort numTracks;
		public CuePos3dInfo pos3dInfo;
	}

	public struct PerformanceInfo
	{
		public uint serverProcessCount;
		public uint lastServerTime;
		public uint maxServerTime;
		public uint averageServerTime;
		public uint lastServerInterval;
		public uint maxServerInterval;
		public uint averageServerInterval;
	}

	// Game variables are defined in the ACF; no ACF is read, so a host declares them.
	private static readonly List<GameVariableInfo> s_gameVariables = new List<GameVariableInfo>();

	public static string registeredAcf { get; private set; }

	/// <summary>
	/// Only the path is kept. ADX2 reads and registers the ACF file here, which defines the
	/// categories and game variables.
	/// </summary>
	public static void RegisterAcf(CriFsBinder binder, string acfPath) { registeredAcf = acfPath; }

	public static void DeclareGameVariable(string name, uint id, float value = 0f)
	{
		int i = s_gameVariables.FindIndex(v => v.id == id);
		var info = new GameVariableInfo { name = name, id = id, gameValue = value };
		if (i >= 0) s_gameVariables[i] = info; else s_gameVariables.Add(info);
	}

	internal static void Reset() { s_gameVariables.Clear(); registeredAcf = null; }

	public static int GetNumGameVariables() { return s_gameVariables.Count; }

	public static bool GetGameVariableInfo(ushort index, out GameVariableInfo info)
	{
		if (index >= s_gameVariables.Count) { info = default(GameVariableInfo); return false; }
		info = s_gameVariables[index];
		return true;
	}

	public static float GetGameVariable(uint id)
	{
		int i = s_gameVariables.FindIndex(v => v.id == id);
		return i >= 0 ? s_gameVariables[i].gameValue : 0f;
	}

	public static float GetGameVariable(string name)
	{
		int i = s_gameVariables.FindIndex(v => v.name == name);
		return i >= 0 ? s_gameVariables[i].gameValue : 0f;
	}

	public static void SetGameVariable(uint id, float value)
	{
		int i = s_gameVariables.FindIndex(v => v.id == id);
		if (i >= 0) { GameVariableInfo v = s_gameVariables[i]; v.gameValue = value; s_gameVariables[i] = v; }
	}

	public static void SetGameVariable(string name, float value)
	{
		int i = s_gameVariables.FindIndex(v => v.name == name);
		if (i >= 0) { GameVariableInfo v = s_gameVariables[i]; v.gameValue = value; s_gameVariables[i] = v; }
	}
}

public static class CriAtomExCategory
{
	private static readonly Dictionary<string, float> s_volumes = new Dictionary<string, float>();
	private static readonly Dictionary<string, float> s_aisacs = new Dictionary<string, float>();

	internal static void Reset() { s_volumes.Clear(); s_aisacs.Clear(); }

	public static void SetVolume(string name, float volume) { s_volumes[name] = volume; }

	// A category nobody has set plays at its authored volume, 1.
	public static float GetVolume(string name) { return s_volumes.TryGetValue(name, out float v) ? v : 1f; }

	public static void SetAisac(string name, string controlName, float value) { s_aisacs[name + "\n" + controlName] = value; }

	public static float GetAisac(string name, string controlName) { return s_aisacs.TryGetValue(name + "\n" + controlName, out float v) ? v : 0f; }
}

public abstract class CriAtomExVoicePool
{
	public struct UsedVoicesInfo
	{
		public int numUsedVoices;
		public int numPoolVoices;
	}
}
