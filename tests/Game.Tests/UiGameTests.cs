using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static UiWorld;

// The windows of the running game: end of an episode, subtitles, the inventory and the zen jukebox.
public class UiGameTests : EngineTest
{
	public UiGameTests()
	{
		FreshProcess();
		// No notice is showing in a fresh process (an earlier test's may have outlived its window).
		typeof(T_859A152B).GetField("s_message", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, string.Empty);
		CriWare.Reset();
		T_4374D5FF.m_currentPrefs = new T_4374D5FF();
	}

	public override void Dispose()
	{
		base.Dispose();
		FreshProcess();
		CriWare.Reset();
		T_4374D5FF.m_currentPrefs = new T_4374D5FF();
		T_2F0DA2D9.ShowSubtitles = true;
		T_2F0DA2D9.SubtitleSize = T_2F0DA2D9.eSubtitleSize.kNormal;
	}

	// The subtitle window of the UI bundle, its speech label two rows of 847 pixels.
	private static T_2F0DA2D9 SubtitleWindowOf()
	{
		return Window<T_2F0DA2D9>("SubtitleWindow", w =>
		{
			w.m_speech = Label(w, "speech");
			w.m_speech.width = 847;
			w.m_speechBG = Child<UISprite>(w, "speechBG");
			w.m_skipSprite = Child<UISprite>(w, "skip");
			w.m_skipLabel = Label(w, "skipLabel");
			w.m_cantSkip = new GameObject("cantSkip");
		});
	}

	// UI-16
	[Fact]
	public void AVoicesSubtitleShowsWhileItPlaysAndALongOneIsSplitIntoTimedLines()
	{
		AudioTests.Bank("Dialogue", "hello", "speech");
		Boot(false);
		CriAudioManager audio = StoryWorld.Audio();
		var window = SubtitleWindowOf();
		Frames(1);
		CriAudioManager.PlayToken token = null;
		var hello = new DialogNodes.DialogLineNode { nodeName = "hello", dialogText = "Hello there" };
		audio.PlaySound(new CriAudioManager.CriPlayParams("hello", "Dialogue", audioClip: hello), ref token, 0);
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal("Hello there", window.m_speech.text);
		Assert.Equal(35, window.m_speech.fontSize);
		Assert.Equal(1f, window.m_panel.alpha);
		Frames(2);
		Assert.Equal("Hello there", window.m_speech.text);
		CriAtomExPlayback.EndCue("hello");
		Frames(2);
		Assert.False(window.gameObject.activeSelf);
		Assert.Equal("", window.m_speech.text);

		string text = string.Join(" ", Enumerable.Repeat("We should go back to the lighthouse before the storm.", 4));
		CriAudioManager.PlayToken speechToken = null;
		audio.PlaySound(new CriAudioManager.CriPlayParams("speech", "Dialogue", audioClip: new DialogNodes.DialogLineNode { nodeName = "speech", dialogText = text }), ref speechToken, 0);
		Frames(1);
		string first = window.m_speech.text;
		Assert.True(first.Length > 0 && first.Length < text.Length && text.StartsWith(first));
		// Each line stays up for its share of the cue's 10 s.
		Frames(45, 0.1f);
		string second = window.m_speech.text;
		Assert.True(second != first && text.Contains(second));
		Frames(45, 0.1f);
		Assert.True(window.m_speech.text != second && text.EndsWith(window.m_speech.text));

		Opt_GraphicsPrefs.Subtitles.SetSubtitleSize((int)T_2F0DA2D9.eSubtitleSize.kHellaLarge);
		Assert.Equal(52, window.m_speech.fontSize);
		Opt_GraphicsPrefs.Subtitles.SetSubtitlesToggled(0);
		Assert.Equal(0f, window.m_panel.alpha);
	}

	// The boot scene's GameMaster with the timeline manager and the prototyper client a level
	// switch uses, and the loading window it shows.
	private static T_A6E913D1 BootForLevel(bool withUiBundles)
	{
		var gm = Boot(withUiBundles);
		gm.gameObject.AddComponent<T_14474339>();
		gm.gameObject.AddComponent<PrototyperClient>();
		T_14474339.PurgeTimeChangedEventsFromAll();
		Window<TelltaleLoadingWindow>("LoadingWindow");
		return gm;
	}

	// UI-20: the inventory art bundle Bundles/Inventory/<texture>.bytes is written here as a folder
	// bundle, and the level is a prototype scene project written as the exporter writes it.
	[Fact]
	public void AnItemGivenToThePlayableCharacterGetsASlotAndItsArtWhichGoWhenItIsTaken()
	{
		string art = Path.Combine(Application.streamingAssetsPath, "Bundles", "Inventory", "photo_art.bytes");
		Directory.CreateDirectory(art);
		File.WriteAllText(Path.Combine(art, "photo_art.txt"), "art");
		WriteGameData(1);
		var gm = BootForLevel(false);
		StoryWorld.Audio();
		var story = new Core.StoryData.ExportedStoryGraph();
		story.characters.Add(new Core.StoryData.StoryCharacter { nodeName = "chloe", objectName = "Chloe" });
		story.characters.Add(new Core.StoryData.StoryCharacter { nodeName = "bob", objectName = "Bob" });
		story.items.Add(new Core.StoryData.StoryItem { nodeName = "photo", textureName = "photo_art" });
		StoryWorld.State(story);
		string folder = Path.Combine(Application.streamingAssetsPath, "Projects");
		string global = LevelTests.WriteProject(folder, "global", "{\"$type\":\"_169E4A3E.T_1C4E8E29\",\"nodeName\":\"global\",\"uniqueId\":\"g" + System.Guid.NewGuid().ToString("N") + "\"}");
		var level = LevelTests.PrototypeLevel("e1_s01", global);
		gm.m_levelManager.SwitchToLevel(level);
		Frames(40);
		Assert.False(gm.m_levelManager.LoadInProgress);
		var window = Window<InventorySlotWindow>("InventoryWindow", w =>
		{
			w.m_grid = Child<UIGrid>(w, "grid");
			w.m_inventoryTextures = new[] { Child<UITexture>(w.m_grid, "slot0"), Child<UITexture>(w.m_grid, "slot1") };
		});
		Frames(1);
		Assert.False(window.gameObject.activeSelf);

		gm.m_gameStateManager.ExecuteCommand(new STItemCommand { thisOp = STItemCommand.eItemOp.kGive, giveObject = "photo", giveTarget = "chloe" });
		Frames(3);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Loading Bundle: ") && l.Contains("photo_art"));
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(window));
		Assert.True(window.m_inventoryTextures[0].gameObject.activeSelf);
		Assert.Equal(1f, window.m_inventoryTextures[0].alpha);
		Assert.False(window.m_inventoryTextures[1].gameObject.activeSelf);

		gm.m_gameStateManager.ExecuteCommand(new STItemCommand { thisOp = STItemCommand.eItemOp.kGive, giveObject = "photo", giveTarget = "bob" });
		Assert.False(window.m_inventoryTextures[0].gameObject.activeSelf);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(window));
		// The art bundle was unloaded, so it can be loaded again.
		Assert.NotNull(AssetBundle.LoadFromFile(art));
	}

	// The game data file as the exporter writes the data project: the given episodes and the
	// mixtape songs of episode 1.
	private static void WriteGameData(int episodes, params string[] songs)
	{
		IEnumerable<string> children = Enumerable.Range(1, episodes).Select(e => "{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E" + e + "\",\"nameKey\":\"EPISODE_" + e + "\",\"episodeNumber\":" + e + "}")
			.Concat(songs.Select(song => "{\"$type\":\"JALVEVIA.T_FDC26BEF\",\"nodeName\":\"" + song + "\",\"cueName\":\"" + song + "\",\"sheetName\":\"E1Mixtape\",\"songName\":\"" + song + "\"}"));
		EngineTest.WriteGameData(children.ToArray());
	}

	// The zen jukebox window of the UI bundle: the playlist editor with its song button template
	// in a scrolling table, and the user inform window its leave prompt shows in.
	private static ZenLevelJukeboxWindow ZenJukeboxWindowOf()
	{
		var go = new GameObject("playlist");
		var playlist = Place<CollectorZenPlaylist>(go, p =>
		{
			p.m_buttons = Menu(p, 0);
			p.m_options = Bar(p, 6);
			p.m_scrollView = Child<UIPanel>(p, "scroll").gameObject.AddComponent<UIDraggablePanel>();
			p.m_table = Child<UITable>(p.m_scrollView, "table");
			p.m_song = Child<RST_SongButton>(p.m_table, "song");
			p.m_song.m_label = Label(p.m_song, "name");
			p.m_song.m_numberLabel = Label(p.m_song, "number");
			p.m_song.m_poolObject = p.m_song.gameObject.AddComponent<T_C714B4A0>();
			p.m_arrowUp = Child<PanelInputHandler>(p, "up");
			p.m_arrowDown = Child<PanelInputHandler>(p, "down");
		});
		var window = Window<ZenLevelJukeboxWindow>("ZenJukeboxWindow", w => w.m_playlist = playlist);
		playlist.m_window = window;
		go.transform.SetParent(window.transform, false);
		Window<T_859A152B>("UserInformWindow", w =>
		{
			w.m_displayLabel = Child<T_5D6C057E>(w, "message");
			var tween = w.m_displayLabel.gameObject.AddComponent<TweenAlpha>();
			tween.enabled = false;
			w.m_tweenResetter = w.m_displayLabel.gameObject.AddComponent<T_2C4BC087>();
			w.m_tweenResetter.m_tween = tween;
		});
		return window;
	}

	// UI-23: the jukebox level's bundles (the level the window names, and its _loc) are written here
	// as the level loader reads them: the level bundle's manifest names one scene project.
	[Fact]
	public void TheZenPlaylistKeepsItsOrderAndTheJukeboxPlaysItInThatOrder()
	{
		WriteGameData(1, "songA", "songB");
		AudioTests.Bank("E1Mixtape", "songA", "songB");
		LevelTests.WriteBundle(T_317B260D.GetStreamingBundleLoc(ZenLevelJukeboxWindow.c_jukeboxLevelName), ("stManifest.txt", "zenjuke.json"), ("zenjuke.json", LevelTests.SceneProjectJson("zenjuke", "")));
		LevelTests.WriteBundle(T_317B260D.GetStreamingBundleLoc(ZenLevelJukeboxWindow.c_jukeboxLevelNameLoc));
		var gm = BootForLevel(true);
		StoryWorld.Audio();
		Place<T_7642E9D5>(new GameObject("keyboard"));
		// The UI bundle's windows that leaving goes through.
		UiTests.MainMenuWindowOf();
		UiTests.ExtrasWindowOf();
		Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = Child<UISprite>(w, "fade"));
		StoryWorld.Dialog();
		var window = ZenJukeboxWindowOf();
		Frames(12);
		window.OpenWindow();
		CollectorZenPlaylist playlist = window.m_playlist;
		var buttons = playlist.m_buttons.m_buttons.Cast<RST_SongButton>().ToList();
		Assert.Equal(new[] { "songA", "songB" }, buttons.Select(b => b.Song.nodeName));
		Assert.Empty(playlist.Playlist);

		playlist.m_buttons.SelectedButton = buttons[0];
		playlist.AddPressed();
		playlist.DonePressed();
		playlist.m_buttons.SelectedButton = buttons[1];
		playlist.AddPressed();
		playlist.MoveUpPressed();
		playlist.DonePressed();
		Assert.Equal(new[] { "songB", "songA" }, playlist.Playlist.Select(b => b.Song.nodeName));
		Assert.Equal("1", buttons[1].m_numberLabel.text);

		window.EnterZenPressed();
		Assert.False(playlist.gameObject.activeSelf);
		Assert.Equal("songB,songA", T_4374D5FF.ReadString("ZenPlaylist"));
		Assert.True(gm.m_gameModeManager.zenJukeboxMode);
		// The finished load starts the sounds again and then calls back.
		Frames(40);
		Assert.Equal("zenjuke", gm.m_levelManager.GetFirstLoadedScene().nodeName);
		Assert.True(gm.m_zenJukebox.isPlaying);
		Assert.Equal(new[] { "songB" }, CriAtomExPlayback.Playing().Select(p => p.cueName));

		PlayerLoop.PressKey(KeyCode.A);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.A);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("UserInformWindow"));
		Assert.Equal("[SPACE] VERB_LEAVE", T_E7B3064D.Singleton.GetWindow<T_859A152B>("UserInformWindow").m_displayLabel.text);

		// The leave input unloads the level and goes back through the extras menu to the jukebox.
		PlayerLoop.PressKey(KeyCode.Space);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.Space);
		Frames(12);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen("UserInformWindow"));
		Assert.False(T_859A152B.InformMessageRunning());
		Assert.False(gm.m_gameModeManager.zenJukeboxMode);
		Assert.False(gm.m_zenJukebox.isPlaying);
		Assert.Empty(CriAtomExPlayback.Playing());
		Assert.Null(gm.m_levelManager.CurrentLoadedLevel);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("ExtrasWindow"));
		Assert.Same(window, T_E7B3064D.Singleton.CurrentWindow);
		Assert.True(playlist.gameObject.activeSelf);

		// The stored order is what a new visit starts from.
		playlist.Init();
		Assert.Equal(new[] { "songB", "songA" }, playlist.Playlist.Select(b => b.Song.nodeName));
	}

	// The end-of-episode window of the UI bundle with its next-episode page, and the windows it
	// hands on to: credits, the choices recap (one card of major and minor choices) and movies.
	private static T_C3DBAF42 EndOfEpisodeWindowOf()
	{
		Window<T_6025074F>("CreditsWindow", w =>
		{
			w.m_UIQueue = Child<UIWidget>(w, "queue").gameObject;
			w.m_UIActive = Child<UIWidget>(w, "active").gameObject;
		});
		Window<T_35562F97>("ChoicesWindow", w =>
		{
			w.m_majorChoices = new[] { Child<ChoiceStatsPanel>(w, "major") };
			w.m_minorChoices = new[] { Child<ChoiceStatsPanel>(w, "minor") };
			foreach (ChoiceStatsPanel panel in w.m_majorChoices.Concat(w.m_minorChoices)) panel.m_choices = new MainMenuChoiceSuccessWidget[0];
			w.m_refreshing = new GameObject("refreshing");
			w.m_worldIcon = Child<UITexture>(w, "world");
			w.m_friendsIcon = Child<UITexture>(w, "friends");
			w.m_episodeTitle = Label(w, "title");
			w.m_options = Bar(w, 7);
			w.m_tabLeftButton = Button(w, "tabLeft");
			w.m_tabRightButton = Button(w, "tabRight");
			w.m_pcLeft = Child<UISprite>(w, "pcLeft");
			w.m_pcRight = Child<UISprite>(w, "pcRight");
			w.m_scrollingPanel = Child<UIPanel>(w, "scrolling");
			w.m_scrollingLabel = Label(w.m_scrollingPanel, "news");
			w.m_scrollingTween = w.m_scrollingLabel.gameObject.AddComponent<TweenPosition>();
			w.m_scrollingTween.enabled = false;
			w.m_scrollingTweenReset = w.m_scrollingLabel.gameObject.AddComponent<T_2C4BC087>();
			w.m_scrollingTweenReset.m_tween = w.m_scrollingTween;
		});
		new GameObject("MovieHandler").AddComponent<T_8693D483>();
		MovieTests.MovieWindowObject();
		Place<T_9A8C5124>(new GameObject("TransitionWindow"), w => w.m_fade = new GameObject("Fade").AddComponent<UISprite>());
		var page = new GameObject("nextEpisode");
		var window = Window<T_C3DBAF42>("EndOfEpisodeWindow", w =>
		{
			w.m_nextEpisode = Place<MainMenuNextEpisode>(page, n =>
			{
				n.m_window = w;
				n.m_episodeTitle = Label(n, "title");
				n.m_episodeSubLabel = Label(n, "sub");
				n.m_buttonMenu = Menu(n, 7);
			});
		});
		page.transform.SetParent(window.transform, false);
		return window;
	}

	// UI-14: the credits bundle (Credits/ep1credits.dpf_ex.bytes) is content the repo does not
	// hold, so the credits end at once; the episode 2 teaser movie is written here.
	[Fact]
	public void AfterEpisode1TheCreditsChoicesAndTeaserLeadToTheNextEpisodePage()
	{
		WriteGameData(2);
		string video = Path.Combine(Application.streamingAssetsPath, "video");
		Directory.CreateDirectory(video);
		File.WriteAllBytes(Path.Combine(video, T_C3DBAF42.EPISODE_2_TEASER), new byte[] { 0 });
		CriMana.Player.DeclareMovie(T_C3DBAF42.EPISODE_2_TEASER, 30);
		var gm = Boot();
		StoryWorld.Audio();
		var window = EndOfEpisodeWindowOf();
		Frames(12);
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.ResetToInitial();
		model.AddEpisode("E1");
		model.SetEpisodeStateByName("E1", EpisodePlaythroughModel.eEpisodePlayState.kFinished);
		var windows = T_E7B3064D.Singleton;

		window.OpenWindow();
		var choices = windows.GetWindow<T_35562F97>("ChoicesWindow");
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Unable to open archive file") && l.Contains("mainmenuui"));
		Assert.False(windows.GetWindow("CreditsWindow").gameObject.activeSelf);
		Assert.True(windows.IsWindowOpen(choices));
		Assert.True(choices.m_majorChoices[0].gameObject.activeSelf);
		Assert.Equal("Episode 1", choices.m_episodeTitle.text);
		Assert.False(window.m_nextEpisode.gameObject.activeSelf);

		choices.ExitPressed();
		Assert.False(windows.IsWindowOpen(choices));
		Assert.True(windows.IsWindowOpen("MovieWindow"));
		Assert.Equal(eGameMode.kVideo, gm.m_gameModeManager.CurrentMode);
		Frames(100);
		Assert.False(windows.IsWindowOpen("MovieWindow"));
		Assert.Equal(eGameMode.kNone, gm.m_gameModeManager.CurrentMode);

		// Episode 2 names no product the store knows, so it is not released: no start, the
		// trailer and buy buttons stay hidden as the page keeps them, the episode menu is offered.
		MainMenuNextEpisode page = window.m_nextEpisode;
		Assert.True(page.gameObject.activeSelf);
		Assert.Equal("E2", page.m_nextEpisode.nodeName);
		Assert.Equal(MainMenuNextEpisode.eNextEpisodeMenuState.kEpNotReleasedState, page.m_state);
		Assert.Equal("NEXT_EPISODE_CODE_SUB_EPISODE_NOT_RELEASED", page.m_episodeSubLabel.textKey);
		Assert.Equal(new[] { false, false, false, true }, new[] { 0, 3, 4, 6 }.Select(b => page.m_buttonMenu.m_buttons[b].gameObject.activeSelf));
		window.DownloadPressed();
		Assert.Contains("TODO: Download", PlayerLoop.Log);

		// Credits whose bundle holds none close as missing ones do, the latter with no audio manager too.
		var credits = windows.GetWindow<T_6025074F>("CreditsWindow");
		credits.m_UIQueue = null; // the stand-in loads no panel prefab, so no pool is built
		LevelTests.WriteBundle(Path.Combine(Application.streamingAssetsPath, "Bundles", "Credits", "ep1credits.dpf_ex.bytes"));
		credits.Episode1Selected();
		Frames(2);
		Assert.False(windows.IsWindowOpen(credits));
		UnityEngine.Object.Destroy(CriAudioManager.Singleton.gameObject);
		Frames(1);
		credits.Episode2Selected();
		Assert.False(windows.IsWindowOpen(credits));
	}
}
