using System.Collections.Generic;
using Steamworks;

/// <summary>
/// Achievement manager (GameMaster.m_achievementManager): unlocks the platform achievement of each
/// achievement data node whose unlock condition a story value change satisfies, and the ones the
/// game names directly.
/// </summary>
public class T_FE49EC5B
{
	public void InitAchievements()
	{
		// Removing the handler first keeps it registered once when this is called again.
		T_A6E913D1.Instance.m_gameStateManager.OnValueChange -= OnValueChange;
		T_A6E913D1.Instance.m_gameStateManager.OnValueChange += OnValueChange;
	}

	public void UpdateLocalAchievementDataForCurrentUser()
	{
		if (T_BED54664.Initialized)
		{
			// The results come back later through a Steam callback, not from this call.
			SteamUserStats.RequestCurrentStats();
		}
	}

	private void OnValueChange(Core.StoryData.StoryValue model)
	{
		List<JALVEVIA.T_B29E3980> achievements = Achievements;
		if (achievements == null)
		{
			return;
		}

		for (int i = 0; i < achievements.Count; i++)
		{
			if (achievements[i].CheckAchievementAgainstGameState(model))
			{
				SetAchievementProgress(achievements[i].idKey);
			}
		}
	}

	private static List<JALVEVIA.T_B29E3980> Achievements
	{
		get
		{
			if (T_A6E913D1.Instance == null || T_A6E913D1.Instance.m_gameDataManager == null)
			{
				return null;
			}
			return T_A6E913D1.Instance.m_gameDataManager.achievements;
		}
	}

	public static bool AchievementExists(string achievementId)
	{
		List<JALVEVIA.T_B29E3980> achievements = Achievements;
		if (achievements == null)
		{
			return false;
		}

		for (int i = 0; i < achievements.Count; i++)
		{
			if (achievements[i].idKey == achievementId)
			{
				return true;
			}
		}
		return false;
	}

	public static void SetAchievementProgress(string achievementId)
	{
		// Nothing is unlocked unless Steam is initialized and T_745393DF.m_userFuncBlocked is
		// false.
		if (!T_BED54664.Initialized || T_745393DF.m_userFuncBlocked)
		{
			return;
		}

		bool achieved;
		// An achievement that is already unlocked is not stored again. If the lookup fails,
		// setting it is still tried.
		if (SteamUserStats.GetAchievement(achievementId, out achieved) && achieved)
		{
			return;
		}
		SteamUserStats.SetAchievement(achievementId);
		SteamUserStats.StoreStats();
	}
}
