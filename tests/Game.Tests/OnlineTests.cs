using System.Collections.Generic;
using OSuite;
using Steamworks;
using UnityEngine;
using Xunit;

public class OnlineTests : EngineTest
{
	private T_BED54664 m_steam;

	// The boot scene: the Steam bootstrap and the GameMaster, which creates the managers and
	// starts the online suite, the user manager and the DLC manager.
	private T_A6E913D1 Boot(string seasonPassId = "")
	{
		OnlineSuite.Service = new LocalService();
		// The UI bundle manager and the user manager live for the process: a new boot starts with
		// none of the bundles and with the user's functions open, as at a real start.
		if (T_1A8A2194.Instance != null)
		{
			T_1A8A2194.Instance.UnloadAll();
		}
		T_745393DF.m_userFuncBlocked = false;
		m_steam = Place<T_BED54664>(new GameObject("steam"), s => { s.m_checkDeluxeID = seasonPassId; s.m_checkDeluxeIDURL = seasonPassId; });
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Frames(5);
		return gm;
	}

	// ONL-1: the online suite is initialised and the Steam account signed in at start; a server
	// ping reaches its caller on the next update, and fails once the service is unreachable.
	[Fact]
	public void OnlineSuiteConnectsAndAnswersPings()
	{
		Boot();
		Assert.True(OnlineSuite.Instance.IsInitialized());
		Assert.True(AuthenticationManager.Instance.PlayerAccount.IsSignedIn());

		var answers = new List<bool>();
		OLSManager.ServerOnline(r => answers.Add(OLSManager.ProcessServerOnlineResponse(r)));
		Frames(2);
		OnlineSuite.Service.Online = false;
		OLSManager.ServerOnline(r => answers.Add(OLSManager.ProcessServerOnlineResponse(r)));
		Frames(2);
		Assert.Equal(new[] { true, false }, answers);
	}

	// ONL-1: the main menu's account panel sends the e-mail typed in; once the server has taken it
	// the link is checked, the account counts as linked and the panel shows it.
	[Fact]
	public void AccountPanelLinksTheAccountByEmail()
	{
		Boot();
		var linked = new GameObject("linked");
		var unlinked = new GameObject("unlinked");
		var input = new GameObject("email").AddComponent<UIInput>();
		var panel = Place<OnlineAccountUI>(new GameObject("account"), p => { p.m_emailInput = input; p.m_linkedRoot = linked; p.m_unlinkedRoot = unlinked; });
		panel.Setup();
		Assert.False(linked.activeSelf);

		input.value = "bob@example.com";
		panel.AcceptPressed();
		Frames(4);

		Assert.True(OLSManager.GetSEMLinkStatus());
		Assert.Contains("SquareAccountLinked True", soniclib.SonicEventLog.Events);
		Assert.True(linked.activeSelf);
		Assert.False(unlinked.activeSelf);
	}

	// The network manager follows the Steam client: when Steam shuts down it turns offline and
	// tells its listeners once.
	[Fact]
	public void NetworkStateFollowsSteamAndTellsListeners()
	{
		var gm = Boot();
		Assert.Equal(T_4CC5666A.NetworkState.Online, gm.m_networkManager.CurrentNetworkState);
		var seen = new List<T_4CC5666A.NetworkState>();
		gm.m_networkManager.AddConnectionStateChangedDelegate(s => seen.Add(s));

		Object.Destroy(m_steam.gameObject);
		Frames(3);
		Assert.Equal(T_4CC5666A.NetworkState.Offline, gm.m_networkManager.CurrentNetworkState);
		Assert.Equal(new[] { T_4CC5666A.NetworkState.Offline }, seen);
		Assert.False(T_BED54664.Initialized);
	}

	// ONL-6: the season pass store page opens in the Steam overlay with the id set on the Steam
	// component.
	[Fact]
	public void SeasonPassOpensTheStorePage()
	{
		var gm = Boot("480");
		gm.m_dlcManager.ShowStorePageForContent(gm.m_dlcManager.GetSeasonPassID(true));
		Assert.Equal("store/480", SteamFriends.s_lastOverlayRequest);
	}

	// ONL-5: with a DLC app installed its state is Installed only once it was found on disk;
	// without a licence it stays Unpurchased.
	[Fact]
	public void ContentStateNeedsLicenceAndInstall()
	{
		var gm = Boot();
		Assert.Equal(T_4A7785DA.ContentState.Unpurchased, gm.m_dlcManager.CheckStateOfContent("1234"));
		SteamApps.SetInstalledForTest(new AppId_t(1234), true, m_root);
		try
		{
			Assert.Equal(T_4A7785DA.ContentState.Purchased, gm.m_dlcManager.CheckStateOfContent("1234"));
		}
		finally
		{
			SteamApps.SetInstalledForTest(new AppId_t(1234), false);
		}
	}

	// ONL-8: a progress event unlocks its Steam achievement while Steam runs, and nothing while it
	// does not.
	[Fact]
	public void AchievementProgressUnlocksOnlyWithSteam()
	{
		Boot();
		T_FE49EC5B.SetAchievementProgress("EndOfEpisode2");
		bool achieved;
		SteamUserStats.GetAchievement("EndOfEpisode2", out achieved);
		Assert.True(achieved);

		Object.Destroy(m_steam.gameObject);
		Frames(1);
		T_FE49EC5B.SetAchievementProgress("CompleteEps123");
		SteamUserStats.GetAchievement("CompleteEps123", out achieved);
		Assert.False(achieved);
	}

	// ONL-2: a backtalk result is logged as one "backtalk" event with its values, and reaches the
	// online service.
	[Fact]
	public void BacktalkResultReachesTheService()
	{
		Boot();
		AnalyticsOnlineSuite.LogBacktalk("bt1", 3, 2, true, 12f);
		Frames(5);
		Metric metric = null;
		foreach (Metric m in OnlineSuite.Service.Metrics)
		{
			if (m.Name == "backtalk") metric = m;
		}
		Assert.NotNull(metric);
		Assert.Equal("bt1", metric.Properties["s_backtalksequence"]);
		Assert.Equal(3.0, metric.Properties["i32_attempt"]);
	}

	// ONL-4: episodes after the third use the third episode's choice table.
	[Fact]
	public void LaterEpisodesUseTheThirdEpisodesChoices()
	{
		var gm = Boot();
		gm.m_gameDataManager.currentEpisode = new JALVEVIA.T_3502BF5D { episodeNumber = 3 };
		var third = ChoiceDescriptions.GetCurrentMajorChoicesDict();
		gm.m_gameDataManager.currentEpisode = new JALVEVIA.T_3502BF5D { episodeNumber = 5 };
		Assert.Same(third, ChoiceDescriptions.GetCurrentMajorChoicesDict());
		gm.m_gameDataManager.currentEpisode = new JALVEVIA.T_3502BF5D { episodeNumber = 1 };
		Assert.NotSame(third, ChoiceDescriptions.GetCurrentMajorChoicesDict());
	}
	// ONL-3: the main menu's news ticker shows the info-cast the service returns for the current
	// language, and the text is cached in the model per locale.
	[Fact]
	public void NewsTickerShowsAndCachesTheInfoCast()
	{
		var gm = Boot();
		// The model as a fresh state leaves it (the repo holds no initial data to load).
		gm.m_gameStateManager.GetCurrentModel().ResetToInitial();
		OnlineSuite.Service.SetInfocast("en", "News!\n");
		DawnWelsalor.GetScrollText(true);
		Frames(5);
		Assert.Equal("News!", MainMenu.ScrollingText);
		Assert.Equal("News!", gm.m_gameStateManager.GetCurrentModel().GetInfoCastValue("en", string.Empty));

		// Without the service the ticker shows the cached text.
		OnlineSuite.Service.Online = false;
		OnlineSuite.Instance.Initialize(null, null, null);
		MainMenu.ScrollingText = string.Empty;
		DawnWelsalor.GetScrollText(true);
		Assert.Equal("News!", MainMenu.ScrollingText);
	}

	// ONL-7: the signed-in Steam user is the valid user and their friends list is built; with user
	// functions blocked there is no valid user and the friends list is left alone.
	[Fact]
	public void SignedInSteamUserIsValidAndGetsFriends()
	{
		Boot();
		Assert.True(T_745393DF.IsInitialized);
		Assert.True(T_745393DF.HasValidUser());
		// The user manager started once for the process, maybe before Steam ran: read the user again.
		T_745393DF.s_currentUser.CreateFromCurrentUser();
		Assert.Equal("Player", T_745393DF.s_currentUser.m_abstractedUserName);
		T_745393DF.s_currentUser.m_hasFriends = false;
		T_745393DF.UpdateFriendsList();
		Assert.True(T_745393DF.s_currentUser.m_hasFriends);
		Assert.False(T_745393DF.s_updatingFriendsList);

		T_745393DF.m_userFuncBlocked = true;
		T_745393DF.s_currentUser.m_hasFriends = false;
		T_745393DF.UpdateFriendsList();
		Assert.False(T_745393DF.HasValidUser());
		Assert.False(T_745393DF.s_currentUser.m_hasFriends);
		Assert.True(T_745393DF.s_updatingFriendsList);
		T_745393DF.m_userFuncBlocked = false;
	}
}
