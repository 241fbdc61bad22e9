// Stand-in for Steamworks.NET (Steam sign-in and store): a fixed local user; no licence, nothing installed.
using System;
using System.Collections.Generic;
using System.IO;

namespace Steamworks
{
	public static class SteamAPI
	{
		internal static bool s_initialized;
		private static readonly Queue<Action> s_pending = new Queue<Action>();

		public static bool Init() { s_initialized = true; return true; }
		public static void Shutdown() { s_initialized = false; }
		public static bool IsSteamRunning() { return true; }
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }

		// Callbacks posted since the last call are delivered here, on the caller's thread, as Steam does.
		public static void RunCallbacks()
		{
			int n = s_pending.Count;
			for (int i = 0; i < n; i++) s_pending.Dequeue()();
		}

		internal static void Post<T>(T data) where T : struct { s_pending.Enqueue(() => Callback<T>.Dispatch(data)); }
	}

	public sealed class Callback<T> : IDisposable where T : struct
	{
		public delegate void DispatchDelegate(T param);

		private static readonly List<Callback<T>> s_registered = new List<Callback<T>>();
		private event DispatchDelegate m_Func;

		public static Callback<T> Create(DispatchDelegate func) { return new Callback<T>(func); }

		public Callback(DispatchDelegate func) { Register(func); }

		public void Register(DispatchDelegate func)
		{
			if (func == null) throw new ArgumentNullException("func");
			m_Func = func;
			if (!s_registered.Contains(this)) s_registered.Add(this);
		}

		public void Unregister() { s_registered.Remove(this); }
		public void Dispose() { Unregister(); }

		// Test hook: raises the callback now for every registered handler (the game never calls this).
		public static void RaiseForTest(T data) { Dispatch(data); }

		internal static void Dispatch(T data)
		{
			foreach (Callback<T> cb in s_registered.ToArray())
				if (cb.m_Func != null) cb.m_Func(data);
		}
	}

	public static class SteamUser
	{
		// Individual account 1 in the public universe, desktop instance.
		internal static readonly CSteamID s_localUser = new CSteamID(0x0110000100000001ul);

		public static CSteamID GetSteamID() { return s_localUser; }
		public static bool BLoggedOn() { return SteamAPI.s_initialized; }

		public static EUserHasLicenseForAppResult UserHasLicenseForApp(CSteamID steamID, AppId_t appID)
		{
			if (steamID != s_localUser) return EUserHasLicenseForAppResult.k_EUserHasLicenseResultNoAuth;
			return SteamApps.Owns(appID) ? EUserHasLicenseForAppResult.k_EUserHasLicenseResultHasLicense
				: EUserHasLicenseForAppResult.k_EUserHasLicenseResultDoesNotHaveLicense;
		}
	}

	public static class SteamApps
	{
		private static readonly Dictionary<uint, string> s_installed = new Dictionary<uint, string>();

		internal static bool Owns(AppId_t appID) { return s_installed.ContainsKey(appID.m_AppId); }

		public static bool BIsSubscribedApp(AppId_t appID) { return Owns(appID); }
		public static bool BIsDlcInstalled(AppId_t appID) { return Owns(appID); }

		public static uint GetAppInstallDir(AppId_t appID, out string pchFolder, uint cchFolderBufferSize)
		{
			string dir;
			pchFolder = s_installed.TryGetValue(appID.m_AppId, out dir) && dir != null && dir.Length < cchFolderBufferSize ? dir : string.Empty;
			return (uint)pchFolder.Length;
		}

		// Test hook (no game or host code calls it): owns and installs an app or DLC in the given folder,
		// or removes it; an install raises DlcInstalled_t at the next SteamAPI.RunCallbacks.
		public static void SetInstalledForTest(AppId_t appID, bool installed, string installDir = null)
		{
			if (!installed) { s_installed.Remove(appID.m_AppId); return; }
			s_installed[appID.m_AppId] = installDir;
			DlcInstalled_t data;
			data.m_nAppID = appID;
			SteamAPI.Post(data);
		}
	}

	public static class SteamUtils
	{
		// Read from steam_appid.txt in the working folder, as the Steam client does for a game started outside it.
		private static AppId_t? s_appId;

		public static AppId_t GetAppID()
		{
			if (s_appId == null)
			{
				uint id = 0;
				string file = Path.Combine(Environment.CurrentDirectory, "steam_appid.txt");
				if (File.Exists(file)) uint.TryParse(File.ReadAllText(file).Trim(), out id);
				s_appId = new AppId_t(id);
			}
			return s_appId.Value;
		}
	}

	public static class SteamFriends
	{
		public static string GetPersonaName() { return "Player"; }
		public static int GetFriendCount(EFriendFlags iFriendFlags) { return 0; }
		public static CSteamID GetFriendByIndex(int iFriend, EFriendFlags iFriendFlags) { return CSteamID.Nil; }

		// The overlay is not shown; the last request is kept.
		public static string s_lastOverlayRequest { get; private set; }
		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag) { s_lastOverlayRequest = "store/" + nAppID; }
		public static void ActivateGameOverlayToWebPage(string pchURL) { s_lastOverlayRequest = pchURL; }
	}

	public static class SteamUserStats
	{
		private static readonly Dictionary<string, bool> s_achievements = new Dictionary<string, bool>();
		private static readonly Dictionary<string, float> s_stats = new Dictionary<string, float>();

		public static bool RequestCurrentStats() { return SteamAPI.s_initialized; }
		public static bool StoreStats() { return SteamAPI.s_initialized; }

		public static bool GetAchievement(string pchName, out bool pbAchieved) { s_achievements.TryGetValue(pchName, out pbAchieved); return true; }
		public static bool SetAchievement(string pchName) { s_achievements[pchName] = true; return true; }
		public static bool ClearAchievement(string pchName) { s_achievements[pchName] = false; return true; }

		public static bool GetStat(string pchName, out int pData) { float v; bool ok = s_stats.TryGetValue(pchName, out v); pData = (int)v; return ok; }
		public static bool GetStat(string pchName, out float pData) { return s_stats.TryGetValue(pchName, out pData); }
		public static bool SetStat(string pchName, int nData) { s_stats[pchName] = nData; return true; }
		public static bool SetStat(string pchName, float fData) { s_stats[pchName] = fData; return true; }

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			s_stats.Clear();
			if (bAchievementsToo) s_achievements.Clear();
			return true;
		}
	}
}
