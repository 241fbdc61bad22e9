/*
 * Implements IGameConfig so the online services library can read game-side values. Most members
 * return fixed constants. The rest read from the T_A6E913D1 singleton when it and the objects
 * under it exist, and otherwise fall back to a default such as 0, charPos or "MainMenu". The class
 * keeps no instance state, so any number of instances return the same answers.
 */
using System;
using UnityEngine;
using System.Globalization;
using System.IO;
using OSuite;

public class OLSGameConfig : IGameConfig
{ 

	/// <summary>
	/// Fallback position reported by the PlayerPosition methods when there is no singleton or main
	/// character. It is static, so every instance shares it. It starts at the origin.
	/// </summary>
	public static Vector3 charPos = Vector3.zero;

	public OLSGameConfig()
	{
	}
	public int Age()
	{
		return 0;
	}

	public string AssignedOnlineSuitePublicAuthToken()
	{
		return string.Empty;
	}

	public string BuildId()
	{
		// Returns "0" as the build id before the singleton exists.
		if (T_A6E913D1.Instance != null)
			return T_A6E913D1.GetVersionString(false);
		else
			return "0"; 
	}

	public string DBTarget()
	{
		return string.Empty;
	}

	public string DefaultServlet()
	{
		return "/game/";
	}

	public int GameTime()
	{
		// Multiplies the current model's game time by 1000 and truncates it to int, so 12.3456
		// becomes 12345. The result is 0 when the singleton, its game state manager or the current
		// model is missing.
		return ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && (T_A6E913D1.Instance.m_gameStateManager != null && T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel() != null)) ? (int)(T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetGameTime() * 1000.0) : 0;
	}

	public string GetSystem()
	{
		return "windows";
	}

	public int HttpRequestTimeout()
	{
		return 10000;
	}

	public bool IsFinal()
	{
		return true;
	}

	public string LanguageString()
	{
		return T_A7F32A9D.s_language.ToString();
	}

	public string Locale()
	{
		RegionInfo currentRegion = RegionInfo.CurrentRegion;
		// Gives the current region's two-letter code, or null when no region is available.
		return (object)currentRegion != null ? currentRegion.TwoLetterISORegionName : (string)null;
	}

	public bool LoggingEnabled()
	{
		return true;
	}

	public void LogMessage(string category, string message, int severity)
	{
		_1A25B0A83.T_EF48DC26.Msg("OLS: " + category + " : " + message);
	}

	public string MacAddress()
	{
		return string.Empty;
	}

	public string MachineName()
	{
		return System.Environment.MachineName;
	}

	public MetricConfig MetricConfiguration()
	{
		return new MetricConfig(Application.persistentDataPath, "metricsStorage1.dat", Application.persistentDataPath, "metricsStorage2.dat", 32768);
	}

	public float PlayerPositionX()
	{
		// Reads each coordinate from the main character's transform, falling back to the matching
		// coordinate of charPos.
		return ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && (UnityEngine.Object)T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object)null) ? T_A6E913D1.Instance.m_mainCharacter.transform.position.x : charPos.x;
	}

	public float PlayerPositionY()
	{
		return ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && (UnityEngine.Object)T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object)null) ? T_A6E913D1.Instance.m_mainCharacter.transform.position.y : charPos.y;
	}

	public float PlayerPositionZ()
	{
		return ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && (UnityEngine.Object)T_A6E913D1.Instance.m_mainCharacter != (UnityEngine.Object)null) ? T_A6E913D1.Instance.m_mainCharacter.transform.position.z : charPos.z;
	}

	public string Product()
	{
		if (T_A6E913D1.Instance != null)
			return T_A6E913D1.GetVersionString(false);
		else
			return "Dawn"; 
	}

	public float Progress()
	{
		// Reads the "f__progress" float from game state only when a current model exists, and
		// returns 0 otherwise.
		return ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && T_A6E913D1.Instance.m_gameStateManager.CurrentModelExists()) ? T_A6E913D1.Instance.m_gameStateManager.GetFloatValue("f__progress", 0.0f) : 0.0f;
	}

	public string PS4ClientId()
	{
		return "YOUR_PS4_CLIENT_ID";
	}

	public int MaxMetricStorageSize()
	{
		return 2097152;
	}

	public string ServerDest()
	{
		return string.Empty;
	}

	public string ServerURL()
	{
		return "https://game-services.example";
	}

	public string Version()
	{
		return T_A6E913D1.GetVersionString(false);
	}

	private static string StripDpf(string name)
	{
		// Removes a trailing ".dpf" using ordinal, case-sensitive matching. "Forest.dpf" becomes
		// "Forest", while "Forest.DPF" is returned unchanged.
		return name.EndsWith(".dpf", StringComparison.Ordinal) ? name.Substring(0, name.Length - 4) : name;
	}

	public string Zone()
	{
		// Reports a zone only when a level is loaded and it has at least one scene project.
		if ((UnityEngine.Object)T_A6E913D1.Instance != (UnityEngine.Object)null && T_A6E913D1.Instance.m_levelManager != null && (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null && T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects != null) && T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects.Count > 0)
		{
			// Standalone levels report the first project's node name with only ".dpf" removed.
			// Other levels also drop the directory and any remaining extension, so
			// "levels/Forest.scene.dpf" becomes "levels/Forest.scene" and then "Forest".
			if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.isStandalone)
				return StripDpf(T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[0].nodeName);
			else if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[0] != null)
				return Path.GetFileNameWithoutExtension(StripDpf(T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[0].nodeName));
		}
		// Reached when no level is loaded, or when a non-standalone level's first project entry is
		// null.
		return "MainMenu";
	}
}
