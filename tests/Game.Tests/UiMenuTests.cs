using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OSuite;
using UnityEngine;
using Xunit;
using static UiWorld;

public class UiMenuTests : EngineTest
{
	// A fresh process has no online account signed in (earlier tests' Steam sessions signed one in)
	// and has not started the user manager (earlier tests' game masters started it without Steam).
	public UiMenuTests()
	{
		FreshProcess();
		AuthenticationManager.Instance.PlayerAccount = null;
		typeof(T_745393DF).GetField("s_IdolUserManagerInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		T_745393DF.s_currentUser = T_745393DF.s_prevUser = null;
	}

	public override void Dispose()
	{
		SystemInfo.graphicsShaderLevel = 50;
		base.Dispose();
		FreshProcess();
	}

	// The game data file as the exporter writes the data project, holding the given episodes and
	// one outfit.
	private static void WriteEpisodesAndAnOutfit(params string[] episodes)
	{
		WriteGameData(episodes.Append("{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"Hoodie\",\"nameKey\":\"OUTFIT_HOODIE\",\"bundleName\":\"hoodie\"}").ToArray());
	}

	// An episode node with its scene nodes (each scene names its level bundle after itself).
	private static string Episode(string name, params string[] scenes)
	{
		return "{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"" + name + "\",\"nameKey\":\"" + name + "_NAME\",\"m_children\":[" +
			string.Join(",", scenes.Select(s => "{\"$type\":\"JALVEVIA.T_D81BBCF4\",\"nodeName\":\"" + s + "\",\"nameKey\":\"" + s + "_NAME\",\"descriptionKey\":\"" + s + "_DESC\"}")) + "]}";
	}

	// A scene's level bundle and its localized bundle, as the level loader looks for them.
	private static void WriteLevelBundles(string scene)
	{
		foreach (string name in new[] { scene, scene + "_loc" })
		{
			string path = T_317B260D.GetStreamingBundleLoc(name + T_317B260D.BUNDLE_POSTFIX);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, name);
		}
	}

	// A component on its own child object, its fields set before its Awake.
	private static T Widget<T>(Component parent, string name, Action<T> setup = null) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return Place(go, setup);
	}

	// The episode/scene selection window of the UI bundle: the episode picker (three episode
	// buttons, six option buttons wired as the prefab wires them), the scene picker (a card template
	// in a scrolling grid), the restart slot list and the options bar.
	private static EpisodeSelectWindow SceneSelectionWindowOf()
	{
		return Window<EpisodeSelectWindow>("SceneSelectionWindow", w =>
		{
			w.m_keyArtBG = Widget<UITexture>(w, "keyArt", t => t.width = 1280);
			w.m_episodeTitle = Label(w, "episodeTitle");
			w.m_restartSlots = Menu(w, 3, i => new Action[] { w.RestartSlot1Pressed, w.RestartSlot2Pressed, w.RestartSlot3Pressed }[i]());
			w.m_options = Bar(w, 4);
			w.m_episodeSelect = Widget<T_4145FB7E>(w, "episodeSelect", e =>
			{
				e.m_window = w;
				e.m_buttonMenu = Menu(e, 6, i => new Action[] { e.ContinuePressed, e.CollectorModePressed, e.PlayPressed, e.RestartPressed, e.PurchaseInstallPressed, e.PurchaseSeasonPressed }[i]());
				var list = new GameObject("episodes");
				list.transform.SetParent(e.transform, false);
				e.m_episodes = Enumerable.Range(0, 3).Select(i => Widget<EpisodeButton>(list.transform, "episode" + i, b =>
				{
					b.m_label = Label(b, "label");
					b.m_buttonKeyArt = Child<UITexture>(b, "keyArt");
					b.m_window = w;
					b.m_selectionTweens = new T_4609CBAE[0];
				})).ToArray();
				e.m_episodeButtons = Place<T_51AF6A60>(list, m => m.m_buttons = e.m_episodes.Cast<T_9E2FDFCF>().ToList());
				e.m_episodeStatus = Label(e, "status");
				e.m_bonusButton = Button(e, "bonus");
				e.m_leftArrow = Child<PanelInputHandler>(e, "left");
				e.m_rightArrow = Child<PanelInputHandler>(e, "right");
			});
			w.m_sceneSelect = Widget<T_41D528F1>(w, "sceneSelect", s =>
			{
				s.m_window = w;
				var slider = Child<Transform>(s, "slider");
				s.m_sceneGrid = Widget<UIGrid>(slider, "grid", g => g.cellWidth = 300f);
				var tween = s.m_sceneGrid.gameObject.AddComponent<TweenPosition>();
				tween.enabled = false;
				s.m_sceneSlider = s.m_sceneGrid.gameObject.AddComponent<T_2C4BC087>();
				s.m_sceneSlider.m_tween = tween;
				tween.AddOnFinished(new EventDelegate(s.SliderFinished));
				s.m_scene = Widget<CollectorSceneSelect>(s.m_sceneGrid, "scene", c =>
				{
					c.gameObject.AddComponent<T_C714B4A0>();
					c.m_label = Label(c, "label");
					c.m_locationImage = Child<UITexture>(c, "image");
					c.m_graffiti = new GameObject("graffiti");
					c.m_graffitiProgress = Child<UILabel>(c, "progress");
					c.m_window = w;
					c.m_selectionTweens = new T_4609CBAE[0];
				});
				s.m_buttonMenu = Place<T_51AF6A60>(new GameObject("sceneMenu"), m => m.m_buttons = new List<T_9E2FDFCF>());
				s.m_buttonMenu.transform.SetParent(s.transform, false);
				s.m_leftArrow = Child<PanelInputHandler>(s, "left");
				s.m_rightArrow = Child<PanelInputHandler>(s, "right");
				s.m_sceneTitle = Label(s, "title");
				s.m_sceneDescription = Label(s, "description");
				s.m_collectableModeDescLabel = Label(s, "collectorsMode");
			});
		});
	}

	// The menus with their game data loaded: the title/main menu window, the selection window, the
	// movie window (asked for trailers) and the popup.
	private T_A6E913D1 BootMenus(out MainMenuWindow main, out EpisodeSelectWindow select, out T_B64E1BAE popup)
	{
		var gm = Boot(false);
		popup = Popup();
		main = UiTests.MainMenuWindowOf();
		select = SceneSelectionWindowOf();
		Window<MovieWindow>("MovieWindow", m => m.m_foregroundTween = Child<UISprite>(m, "foreground").gameObject.AddComponent<TweenAlpha>());
		Frames(1);
		return gm;
	}

	// The model as a fresh state leaves it (the repo holds no initial data), with the episodes in
	// the given states, taken in by the game data as a loaded save is.
	private static GameStateModel Progress(T_A6E913D1 gm, params (string episode, EpisodePlaythroughModel.eEpisodePlayState state)[] episodes)
	{
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.ResetToInitial();
		foreach (var (episode, state) in episodes)
		{
			model.AddEpisode(episode);
			model.SetEpisodeStateByName(episode, state);
		}
		gm.m_gameDataManager.SaveDataLoaded();
		return model;
	}

	// UI-5
	[Fact]
	public void TheTitleScreenContinuesToTheMainMenuAndWarnsOfALowShaderLevel()
	{
		WriteEpisodesAndAnOutfit(Episode("E1", "E1_S01"));
		Boot(false);
		var popup = Popup();
		var main = UiTests.MainMenuWindowOf();
		Frames(1);
		main.OpenWindow();
		Assert.True(main.IsOnEngagementScreen());
		Assert.True(main.m_title.activeSelf && main.m_titleImage.activeSelf);
		Assert.False(main.m_mainMenu.gameObject.activeSelf);

		SystemInfo.graphicsShaderLevel = 45;
		main.ContinueFromTitle();
		Assert.False(main.IsOnEngagementScreen());
		Assert.False(main.m_title.activeSelf);
		Assert.True(main.m_mainMenu.gameObject.activeSelf);
		// The menu's server check found no server: its popup comes first and the warning waits
		// for it to close.
		Assert.Equal("GLOBAL_CODE_SE_SERVERS_DISCONNECTED", popup.m_message.text);
		popup.YesPressed();
		Assert.True(T_7240AD8F.Singleton.IsModalActive());
		Assert.Equal("Low GPU", popup.m_title.text);
		popup.YesPressed();

		main.CloseWindow();
		main.OpenWindow();
		Assert.False(main.m_title.activeSelf);
		Assert.True(main.m_mainMenu.gameObject.activeSelf && main.m_mainMenu.m_buttons.gameObject.activeSelf);
		// Both profile labels show the signed-in user's name.
		Assert.Equal(T_745393DF.s_currentUser.m_abstractedUserName, main.m_profileLabel.text);
		Assert.Equal(T_745393DF.s_currentUser.m_abstractedUserName, main.m_mainMenu.m_profileLabel.text);
	}

	// UI-6
	[Fact]
	public void TheMainMenuTickerFollowsTheNetworkAndQuitAsksFirst()
	{
		// Steam runs and signs in to the online service: the menu's server check finds the server
		// and the account button shows.
		WriteEpisodesAndAnOutfit(Episode("E1", "E1_S01"));
		OnlineSuite.Service = new LocalService();
		T_745393DF.m_userFuncBlocked = false;
		var steam = Place<T_BED54664>(new GameObject("steam"));
		var gm = Boot(false);
		var popup = Popup();
		var main = UiTests.MainMenuWindowOf();
		main.m_mainMenu.m_seAccountBtn = main.m_mainMenu.m_buttons.m_buttons[3];
		Frames(5);
		main.OpenWindow();
		main.OpenMainMenu();
		Frames(2);
		Assert.True(main.m_mainMenu.m_seAccountBtn.gameObject.activeSelf);

		MainMenu.ScrollingText = "Hello";
		Assert.Equal("Hello", main.m_mainMenu.m_scrollingLabel.text);
		Assert.Equal(string.Empty, main.m_mainMenu.m_scrollingLabel.textKey);

		UnityEngine.Object.Destroy(steam.gameObject);
		Frames(3);
		Assert.Equal(T_4CC5666A.NetworkState.Offline, gm.m_networkManager.CurrentNetworkState);
		// Going offline shows the disconnected popup, hides the account button and, once the user
		// manager's menu update has run, puts the default notice in the ticker.
		Assert.Equal("INFOCAST_DEFAULT", main.m_mainMenu.m_scrollingLabel.text);
		Assert.Equal("CHOICES_CODE_DISCONNECTED", popup.m_message.text);
		Assert.False(main.m_mainMenu.m_seAccountBtn.gameObject.activeSelf);
		popup.YesPressed();

		main.m_mainMenu.ExitGame();
		Assert.Equal("Quit?", popup.m_title.text);
		Assert.False(PlayerLoop.QuitRequested);
		popup.YesPressed();
		Assert.True(PlayerLoop.QuitRequested);
	}

	// UI-7
	[Fact]
	public void TheEpisodePickerShowsPagesOfThreeAndContinuesFromTheCheckpointScene()
	{
		WriteEpisodesAndAnOutfit(Episode("E1", "E1_S01", "E1_S02"), Episode("E2", "E2_S01"), Episode("E3", "E3_S01"), Episode("E4", "E4_S01"));
		WriteLevelBundles("E1_S02");
		var gm = BootMenus(out var main, out var select, out var popup);
		GameStateModel model = Progress(gm, ("E1", EpisodePlaythroughModel.eEpisodePlayState.kInProgress), ("E2", EpisodePlaythroughModel.eEpisodePlayState.kUnfinished),
			("E3", EpisodePlaythroughModel.eEpisodePlayState.kUnfinished), ("E4", EpisodePlaythroughModel.eEpisodePlayState.kUnfinished));
		gm.m_gameDataManager.currentScene = gm.m_gameDataManager.episodes[0].levels[1];
		model.CheckpointCurrentModel("E1_S02_A", "node1", false);
		gm.m_gameDataManager.currentScene = null;
		main.OpenWindow();
		main.OpenMainMenu();
		main.m_mainMenu.OpenEpisodeSelect();
		T_4145FB7E picker = select.m_episodeSelect;
		List<T_9E2FDFCF> options = picker.m_buttonMenu.m_buttons;
		Assert.Same(select, T_E7B3064D.Singleton.CurrentWindow);
		Assert.Equal(new[] { "E1_NAME", "E2_NAME", "E3_NAME" }, picker.m_episodes.Select(b => b.m_label.text));
		// The picker starts on the first episode not finished: episode 1, in progress.
		Assert.Equal("E1", select.CurrentEpisode.nodeName);
		Assert.Equal("E1_NAME", select.m_episodeTitle.text);
		Assert.True(options[0].gameObject.activeSelf && options[3].gameObject.activeSelf);
		Assert.False(options[2].gameObject.activeSelf);

		// Episode 2 waits for episode 1 to be finished, and its content is not installed.
		picker.m_episodeButtons.SelectedButton = picker.m_episodes[1];
		Assert.Equal("E2", select.CurrentEpisode.nodeName);
		Assert.Equal("SCENESELECTION_CODE_FINISH_PREVIOUS", picker.m_episodeStatus.textKey);
		Assert.False(options[0].gameObject.activeSelf || options[2].gameObject.activeSelf);
		Assert.True(options[4].gameObject.activeSelf);
		Assert.Equal("SCENESELECTION_UI_INSTALL", options[4].m_label.textKey);

		picker.RightClicked();
		Assert.Equal("E4_NAME", picker.m_episodes[0].m_label.text);
		Assert.False(picker.m_episodes[1].gameObject.activeSelf || picker.m_episodes[2].gameObject.activeSelf);
		Assert.False(picker.SetupPage(1));
		Assert.True(picker.m_leftArrow.gameObject.activeSelf);
		Assert.False(picker.m_rightArrow.gameObject.activeSelf);
		picker.LeftClicked();
		Assert.Equal("E1_NAME", picker.m_episodes[0].m_label.text);

		picker.m_episodeButtons.SelectedButton = picker.m_episodes[0];
		options[0].Chosen();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(select) || T_E7B3064D.Singleton.IsWindowOpen(main));
		Assert.Equal("E1_S02", gm.m_gameDataManager.currentScene.nodeName);
		Assert.False(gm.m_gameModeManager.collectableMode);
		Assert.True(gm.m_levelManager.LoadInProgress);
	}

	// UI-8
	[Fact]
	public void CollectorModeShowsTheSceneCardsScrollsThemAndStartsTheChosenScene()
	{
		WriteEpisodesAndAnOutfit(Episode("E1", "E1_S01", "E1_S02", "E1_S03", "E1_S04", "E1_S05"));
		WriteLevelBundles("E1_S03");
		var gm = BootMenus(out var main, out var select, out var popup);
		Progress(gm, ("E1", EpisodePlaythroughModel.eEpisodePlayState.kFinished));
		main.OpenWindow();
		main.OpenMainMenu();
		main.m_mainMenu.OpenEpisodeSelect();
		Assert.Equal("E1", select.CurrentEpisode.nodeName);
		T_9E2FDFCF collectorMode = select.m_episodeSelect.m_buttonMenu.m_buttons[1];
		Assert.True(collectorMode.gameObject.activeSelf);
		collectorMode.Chosen();
		Frames(1);

		T_41D528F1 scenes = select.m_sceneSelect;
		var cards = scenes.m_buttonMenu.m_buttons.Cast<CollectorSceneSelect>().ToList();
		Assert.True(scenes.gameObject.activeSelf);
		Assert.False(select.m_episodeSelect.gameObject.activeSelf);
		Assert.Equal(new[] { "E1_S01_NAME", "E1_S02_NAME", "E1_S03_NAME", "E1_S04_NAME", "E1_S05_NAME" }, cards.Select(c => c.m_label.text));
		Assert.All(cards, c => Assert.True(c.gameObject.activeSelf));
		Assert.Equal("E1_S01_DESC", scenes.m_sceneDescription.textKey);

		// Five cards of 300 in a key art 1280 wide: one click scrolls to the end of the row, and the
		// arrows follow once the slide is over.
		Assert.False(scenes.m_leftArrow.gameObject.activeSelf);
		Assert.True(scenes.m_rightArrow.gameObject.activeSelf);
		scenes.RightClicked(scenes.m_rightArrow);
		Frames(5);
		Assert.Equal(-270f, scenes.m_sceneGrid.transform.localPosition.x, 3);
		Assert.True(scenes.m_leftArrow.gameObject.activeSelf);
		Assert.False(scenes.m_rightArrow.gameObject.activeSelf);

		// A scene whose level is not there cannot be started.
		cards[0].Chosen();
		Assert.Equal("Scene Unavailable", popup.m_title.text);
		popup.YesPressed();
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(select));

		cards[2].Chosen();
		Assert.Equal("Collector Mode", popup.m_title.text);
		popup.YesPressed();
		Assert.True(gm.m_gameModeManager.collectableMode);
		Assert.Equal("E1_S03", gm.m_gameDataManager.currentScene.nodeName);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(select) || T_E7B3064D.Singleton.IsWindowOpen(main));
		Assert.True(gm.m_levelManager.LoadInProgress);
	}

	// UI-9
	[Fact]
	public void RestartingAFinishedEpisodeInAnotherSlotRollsLaterProgressBack()
	{
		// The story's initial data: a graffiti variable of scene E1_S01 and a trust value.
		string id = Guid.NewGuid().ToString("N");
		WriteEncoded(Path.Combine(Application.streamingAssetsPath, "Data", "InitialData.et.bytes"), "{\"variables\":[{\"nodeName\":\"e1_s01_g1\",\"uniqueId\":\"var-g" + id + "\",\"initialValue\":0}," +
			"{\"nodeName\":\"trust\",\"uniqueId\":\"var-t" + id + "\",\"initialValue\":1}]}");
		WriteEpisodesAndAnOutfit("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"nameKey\":\"E1_NAME\",\"m_children\":[{\"$type\":\"JALVEVIA.T_D81BBCF4\",\"nodeName\":\"E1_S01\"," +
			"\"m_children\":[{\"$type\":\"JALVEVIA.T_AE1BC6DD\",\"nodeName\":\"E1_S01_G1\"}]}]}", Episode("E2", "E2_S01"));
		WriteLevelBundles("E1_S01");
		var gm = BootMenus(out var main, out var select, out var popup);
		GameStateModel model = Progress(gm, ("E1", EpisodePlaythroughModel.eEpisodePlayState.kFinished), ("E2", EpisodePlaythroughModel.eEpisodePlayState.kInProgress));
		foreach (string checkpoint in new[] { "E1_S01_A", "Episode1End", "E2_S01_A" })
		{
			model.AddModifyCheckpoint(new CheckpointModel { pointIdentifier = checkpoint });
		}
		model.SetValue("e1_s01_g1", 1);
		model.SetFlag("E1_S01_G1", true);
		model.SetValue("trust", 5);
		model.majorChoiceVariables.Add("E1_S01B_STATS_ATTACKGUY");
		model.majorChoiceVariables.Add("E2_S01A_STATS_TAKEBLAME");
		gm.m_gameStateManager.SetFloatValue("i32_playthrough1", 2f);
		main.OpenWindow();
		main.OpenMainMenu();
		main.m_mainMenu.OpenEpisodeSelect();
		select.m_episodeSelect.m_episodeButtons.SelectedButton = select.m_episodeSelect.m_episodes[0];
		Assert.Equal("E1", select.CurrentEpisode.nodeName);

		select.m_episodeSelect.m_buttonMenu.m_buttons[3].Chosen();
		Assert.True(select.m_restartSlots.gameObject.activeSelf);
		Assert.False(select.m_episodeSelect.gameObject.activeSelf);
		// Slot 1 is current: the other two buttons offer slots 2 and 3.
		Assert.Equal("SCENESELECTION_CODE_RESTARTSLOT2", select.m_restartSlots.m_buttons[1].m_label.textKey);
		select.m_restartSlots.m_buttons[1].Chosen();
		Assert.Equal("SCENESELECTION_CODE_RESTARTWARNING", popup.m_message.text);
		popup.YesPressed();

		Assert.Equal(1, gm.m_gameStateManager.currentSlot);
		Assert.Equal(EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed, model.GetEpisodeStateByName("E1"));
		Assert.Equal(EpisodePlaythroughModel.eEpisodePlayState.kNotPlayed, model.GetEpisodeStateByName("E2"));
		Assert.False(model.HasCheckpoint("E1_S01_A") || model.HasCheckpoint("Episode1End") || model.HasCheckpoint("E2_S01_A"));
		Assert.Equal(0, model.GetVal("e1_s01_g1"));
		Assert.False(model.GetFlag("E1_S01_G1"));
		Assert.Equal(1, model.GetVal("trust"));
		Assert.Empty(model.majorChoiceVariables);
		Assert.Equal(2f, gm.m_gameStateManager.GetFloatValue("i32_playthrough1", 1));
		Assert.Equal("E1_S01", gm.m_gameDataManager.currentScene.nodeName);
		Assert.True(gm.m_levelManager.LoadInProgress);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(select));
	}
}
