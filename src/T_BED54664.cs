using UnityEngine;
using Steamworks;

/// <summary>
/// Starts the Steam layer with the boot scene and shuts it down with it; holds the store ids of
/// the season pass (plain and deluxe) set on the component.
/// </summary>
public class T_BED54664 : MonoBehaviour
{
	public static bool Initialized = false;
	public static string s_checkDeluxeID = string.Empty;
	public static string s_checkDeluxeIDURL = string.Empty;

	public string m_checkDeluxeID;
	public string m_checkDeluxeIDURL;

	void Awake()
	{
		s_checkDeluxeID = m_checkDeluxeID;
		s_checkDeluxeIDURL = m_checkDeluxeIDURL;
		Initialized = SteamAPI.Init();
		if (!Initialized)
		{
			Debug.LogError("Steam could not be initialized.");
		}
	}

	void OnDestroy()
	{
		if (Initialized)
		{
			SteamAPI.Shutdown();
			Initialized = false;
		}
	}
}
