// Stand-in for CRIWARE (CRI Middleware Unity plugin): library start-up and shared helpers; nothing native is loaded.
using System.IO;
using UnityEngine;

public class CriWare
{
	public struct CpuUsage
	{
		public float last;
		public float average;
		public float peak;
	}

	// Host side: forget every CRI state kept between runs (categories, game variables, declarations,
	// playing cues, the shared listener, initialisation), as a fresh process would.
	public static void Reset()
	{
		CriAtomExCategory.Reset();
		CriAtomEx.Reset();
		CriAtomExAcb.Reset();
		CriAtomExPlayback.Reset();
		CriAtomListener.Reset();
		CriWareInitializer.Reset();
		CriMana.Player.Reset();
	}

	// The plugin combines a relative path with the StreamingAssets folder.
	internal static string ResolvePath(string path)
	{
		if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path)) return path;
		return Path.Combine(Application.streamingAssetsPath, path);
	}
}

public class CriWareInitializer : MonoBehaviour
{
	private static CriWareInitializer s_initializedBy;
	private static bool s_initialized;

	public bool dontDestroyOnLoad;

	public static bool IsInitialized() { return s_initialized; }

	public void Initialize()
	{
		if (s_initialized) return;
		s_initialized = true;
		s_initializedBy = this;
	}

	internal static void Reset() { s_initializedBy = null; s_initialized = false; }

	private void OnDestroy()
	{
		if (s_initializedBy != this) return;
		s_initializedBy = null;
		s_initialized = false;
	}
}
