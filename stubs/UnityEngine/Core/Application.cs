// Stand-in for UnityEngine (Unity engine): Application, with its paths under a folder the host sets
// (PlayerLoop.SetRoot).
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsPlayer = 2, LinuxPlayer = 13 }

	public static class Application
	{
		internal static string s_dataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "Data");
		internal static string s_streamingAssetsPath = Path.Combine(s_dataPath, "StreamingAssets");
		internal static string s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin", "Persistent");

		public static string dataPath { get { return s_dataPath; } }
		public static string streamingAssetsPath { get { return s_streamingAssetsPath; } }
		public static string persistentDataPath { get { return s_persistentDataPath; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit()
		{
			if (PlayerLoop.QuitRequested) return;
			PlayerLoop.QuitRequested = true;
			PlayerLoop.Broadcast("OnApplicationQuit");
		}

		/// <summary>
		/// Only logs here; Unity opens the address in a browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}
}
