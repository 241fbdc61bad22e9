/*
 * Boots the game master, T_A6E913D1, inside the EngineTest player loop and checks how it behaves
 * from startup onward. Each test first writes any files the master reads (game data, the version
 * text, a build-config block) or passes Boot a callback that adds components to the master's
 * object. It then drives frames and broadcasts through PlayerLoop and asserts on the master's
 * fields, the Time and Cursor state and the lines in PlayerLoop.Log. A test that needs a second
 * boot calls PlayerLoop.Reset in between.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class BootTests : EngineTest
{
	// The boot scene as examples/Player builds it: GameMaster with the timeline manager, in a
	// process without earlier tests' UI-loaded handlers and UI bundle manager.
	private static T_A6E913D1 Boot(Action<GameObject> addToScene = null)
	{
		T_A6E913D1 master = BootGameMaster(go =>
		{
			go.AddComponent<T_14474339>();
			addToScene?.Invoke(go);
		});
		// One frame runs after the master and its extra components are in place, so the Awake and
		// Start work has happened before any test reads the managers.
		Frames(1);
		return master;
	}

	// BOOT-1
	[Fact]
	public void GameMasterCreatesItsManagersAndThereIsOnlyOne()
	{
		T_A6E913D1 master = Boot();
		Assert.Same(master, T_A6E913D1.Instance);
		Assert.NotNull(master.m_graphManager);
		Assert.NotNull(master.m_gameStateManager);
		Assert.NotNull(master.m_saveManager);
		Assert.NotNull(master.m_levelManager);
		Assert.NotNull(master.m_eventManager);
		// T_14474339 is the component Boot added, so a timeline exists as soon as boot is done.
		Assert.NotNull(T_14474339.GetTimeline(null));
		// Adding a second T_A6E913D1 must be refused: it logs the line below and is destroyed,
		// while Instance still points at the first master.
		var second = new GameObject("Another").AddComponent<T_A6E913D1>();
		Assert.Contains("Error in GameMaster.Awake - this project already has a GameMaster loaded. There can be only one!", PlayerLoop.Log);
		// == is used rather than Assert.Null because a destroyed Unity object compares equal to
		// null while the reference itself is still set.
		Assert.True(second == null);
		Assert.Same(master, T_A6E913D1.Instance);
	}

	// BOOT-2
	[Fact]
	public void PauseCausesCombineAndOnlyLoadingOrVideoKeepTimeRunning()
	{
		T_A6E913D1 master = Boot();
		// Pause causes combine: the journal pause stops time (timeScale 0). A video pause added on
		// top, once the journal is released, keeps the game paused but lets time run (timeScale
		// 1).
		master.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, false);
		Assert.True(master.Paused);
		Assert.Equal(0f, Time.timeScale);
		master.PauseGame(true, T_A6E913D1.ePauseCause.kVideo, false);
		master.PauseGame(false, T_A6E913D1.ePauseCause.kJournal, false);
		Assert.True(master.Paused);
		Assert.Equal(1f, Time.timeScale);
		// Unpausing with kNone clears the pause even though the video cause was never released on
		// its own.
		master.PauseGame(false, T_A6E913D1.ePauseCause.kNone, false);
		Assert.False(master.Paused);
	}

	// BOOT-3
	[Fact]
	public void LosingFocusFreesTheCursor()
	{
		T_A6E913D1 master = Boot();
		PlayerLoop.Broadcast("OnApplicationFocus", false);
		Assert.False(master.HasFocus);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.True(Cursor.visible);
		PlayerLoop.Broadcast("OnApplicationFocus", true);
		// On regaining focus the cursor is confined when the UI singleton says it uses the cursor,
		// and locked otherwise. Either way it is hidden.
		Assert.Equal(T_E7B3064D.Singleton.IsUsingCursor ? CursorLockMode.Confined : CursorLockMode.Locked, Cursor.lockState);
		Assert.False(Cursor.visible);
	}

	// The game data with one episode and an outfit, and the outfit's bundle as an empty folder.
	internal static void WriteGameDataWithOutfitBundle(params string[] children)
	{
		WriteGameData(children);
		// The folder name keeps the .bytes ending, and that is the bundle name the restart test
		// reads back from currentCharacterAsset.
		Directory.CreateDirectory(Path.Combine(Application.streamingAssetsPath, "Bundles", "hoodie.bytes"));
	}

	private const string kEpisodeOne = "{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"nameKey\":\"EPISODE_ONE\"}";
	private const string kHoodie = "{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"Hoodie\",\"nameKey\":\"OUTFIT_HOODIE\",\"bundleName\":\"hoodie\"}";

	// BOOT-4
	[Fact]
	public void RestartReloadsTheCheckpointBehindTheLoadingScreen()
	{
		WriteGameDataWithOutfitBundle(kEpisodeOne, kHoodie);
		// PrototyperClient, the audio and dialog worlds, the loading window, the follow camera and
		// the highlight object are what the restart path reaches for during its frames. The scene
		// and continuous-play values are set so the restart has something to restore.
		T_A6E913D1 master = Boot(go => go.AddComponent<PrototyperClient>());
		StoryWorld.Audio();
		StoryWorld.Dialog();
		var loading = UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		master.m_followCamera = new GameObject("FollowCamera").AddComponent<T_884A92DB>();
		new GameObject("highlight").AddComponent<T_4679B25C>();
		master.m_gameDataManager.currentScene = new JALVEVIA.T_D81BBCF4 { loadLevel = new LevelBundleInfo("e1_s01") };
		master.m_graphManager.m_continuousPlayMode = false;
		master.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, false);

		// Restart sets the restarting flag and opens the loading window at once. The reload itself
		// finishes within the next 20 frames, and by then it has loaded the outfit bundle,
		// unpaused and switched continuous play back on.
		master.Restart();
		Assert.True(master.m_RestartingFromCheckpoint);
		Assert.True(loading.m_isOpen);
		Frames(20);
		Assert.Equal("hoodie.bytes", master.m_gameDataManager.currentCharacterAsset.bundleName);
		Assert.False(master.m_RestartingFromCheckpoint);
		Assert.False(loading.m_isOpen);
		Assert.False(master.Paused);
		Assert.True(master.m_graphManager.m_continuousPlayMode);

		// A restart asked for while another waits replaces it and still completes; after that, a
		// restart is not taken for one made while waiting.
		master.Restart();
		// The second Restart comes before the first has finished, so it is logged once as
		// restarted while waiting. The later Restart, made after completion, must not add another
		// such line.
		master.Restart();
		Assert.Single(PlayerLoop.Log, l => l.Contains("restarted while waiting"));
		Assert.True(loading.m_isOpen);
		Frames(20);
		Assert.False(master.m_RestartingFromCheckpoint);
		Assert.False(loading.m_isOpen);
		master.Restart();
		Assert.Single(PlayerLoop.Log, l => l.Contains("restarted while waiting"));
	}

	// BOOT-5
	[Fact]
	public void ReturningToTheMenuClosesTheWindowsAndLeavesJukeboxMode()
	{
		WriteGameDataWithOutfitBundle(kEpisodeOne, kHoodie);
		T_A6E913D1 master = Boot(go => go.AddComponent<PrototyperClient>());
		StoryWorld.Audio();
		StoryWorld.Dialog();
		var transition = UiWorld.Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = new GameObject("fade").AddComponent<UISprite>());
		var loading = UiWorld.Window<TelltaleLoadingWindow>("LoadingWindow");
		Frames(1);
		// The loading window is shown, the fade is at full black and both special modes are on, so
		// the return to the menu has every one of them to undo.
		loading.ShowLoading();
		master.m_dawnUI.UpdateFade(1f, Color.black);
		master.m_gameModeManager.zenJukeboxMode = true;
		master.m_gameModeManager.collectableMode = true;

		// kEpisodeSelect leaves no window current: the loading and transition windows are closed
		// and the jukebox and collectable modes are switched off.
		master.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kEpisodeSelect);
		Assert.False(master.m_gameModeManager.zenJukeboxMode || master.m_gameModeManager.collectableMode);
		Assert.False(loading.m_isOpen);
		Assert.False(transition.m_isOpen);
		Assert.Null(T_E7B3064D.Singleton.CurrentWindow);

		// Back to the title: the main menu window starts over at its title screen.
		MainMenuWindow main = UiTests.MainMenuWindowOf();
		// The frame lets the new main menu window start before it is opened and put into a
		// continued, title-hidden state.
		Frames(1);
		main.OpenWindow();
		main.m_continued = true;
		main.m_title.SetActive(false);
		// kIIS with false brings the menu back to its title screen: the continued flag is cleared,
		// the title and title image are shown, the menu body is hidden and the mode is kMainMenu.
		master.ReturnToSpecificMenu(T_A6E913D1.eReturnToMenuOptions.kIIS, false);
		Assert.False(main.m_continued);
		Assert.True(main.m_title.activeSelf && main.m_titleImage.activeSelf);
		Assert.False(main.m_mainMenu.gameObject.activeSelf);
		Assert.Equal(eGameMode.kMainMenu, master.m_gameModeManager.CurrentMode);
	}

	// BOOT-6
	[Fact]
	public void VersionStringComesFromTheResourcesTextAsset()
	{
		string resources = Path.Combine(Application.dataPath, "Resources");
		Directory.CreateDirectory(resources);
		// The spaces and the semicolon come back as dots after a leading space, so "1 2 3 45;pc"
		// builds " 1.2.3.45.pc".
		File.WriteAllText(Path.Combine(resources, "DawnGameVersion.txt"), "1 2 3 45;pc");
		// GetVersionString(true) is called after each change to the file, and every call reflects
		// the file as it now stands.
		T_A6E913D1.GetVersionString(true);
		Assert.Equal(" 1.2.3.45.pc", T_A6E913D1.BuildVersionString());
		File.WriteAllText(Path.Combine(resources, "DawnGameVersion.txt"), "1.2");
		// "1.2" has too few parts for the version format: the call returns ImproperVersionFormat
		// and logs a warning. A missing file gives EmptyVersionFile.
		Assert.Equal("ImproperVersionFormat", T_A6E913D1.GetVersionString(true));
		Assert.Contains("Version file is improperly formatted!", PlayerLoop.Log);
		File.Delete(Path.Combine(resources, "DawnGameVersion.txt"));
		Assert.Equal("EmptyVersionFile", T_A6E913D1.GetVersionString(true));
	}

	// BOOT-7
	[Fact]
	public void PlayTimeCountsUnpausedSeconds()
	{
		T_A6E913D1 master = Boot();
		float start = master.m_gameStateManager.GetCurrentModel().GetGameTime();
		// Three frames of one second each add exactly 3 to the game time.
		Frames(3, 1f);
		Assert.Equal(start + 3f, master.m_gameStateManager.GetCurrentModel().GetGameTime());
		master.PauseGame(true, T_A6E913D1.ePauseCause.kJournal, false);
		// While paused by the journal, two more one-second frames add nothing.
		Frames(2, 1f);
		Assert.Equal(start + 3f, master.m_gameStateManager.GetCurrentModel().GetGameTime());
	}

	// BOOT-8
	[Fact]
	public void AGameMasterUnderWalkTestMarksAWalkTestWorld()
	{
		var walkTest = new GameObject("WalkTest");
		// The master's object is parented under an object named WalkTest, which is what walk-test
		// detection looks for.
		T_A6E913D1 master = Boot(go => go.transform.SetParent(walkTest.transform));
		// An override of -1 leaves the answer to detection in the scene, which finds the WalkTest
		// parent and logs it. An override of 0 forces false.
		master.m_forceWalkTestOverride = -1;
		Assert.True(master.IsUnityWalkTestWorld());
		Assert.Contains("A walk test was found in the scene!", PlayerLoop.Log);
		master.m_forceWalkTestOverride = 0;
		Assert.False(master.IsUnityWalkTestWorld());
	}

	[Fact]
	public void ObjectsQueuedBeforeTheGameMasterMoveToItsScene()
	{
		var early = new GameObject("early");
		// With no master yet, the call logs that it cannot move the object and falls back to Don't
		// Destroy On Load.
		T_A6E913D1.MoveObjectToEntryScene(early);
		Assert.Contains("Cannot move GameObject To Entry Scene, normal Don't destroy on Load called", PlayerLoop.Log);
		var other = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Level", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		Frames(1);
		// The early object is moved into the additive Level scene in between. Even so, once the
		// master exists and another object is moved, the early one ends up in the master's own
		// scene.
		UnityEngine.SceneManagement.SceneManager.MoveGameObjectToScene(early, UnityEngine.SceneManagement.SceneManager.GetSceneByName("Level"));
		T_A6E913D1 master = Boot();
		T_A6E913D1.MoveObjectToEntryScene(new GameObject("late"));
		Assert.True(early.scene == master.gameObject.scene);
	}

	// The asset config's block as its reader lays it out: a 32-byte prefix, then company, watermark,
	// MAC, six date numbers, the build number, three unused numbers and the checksum. The key in
	// this copy of the code is all zeros, so the block is stored as it is read.
	private static byte[] ConfigBlock(string watermark, uint lastYear, bool goodChecksum)
	{
		// The 189 bytes cover the fields listed above: "Company" at 0, the watermark at 64, the
		// last three date numbers at 157, 161 and 165, and the checksum in the last four bytes at
		// 185.
		var block = new byte[189];
		Encoding.ASCII.GetBytes("Company").CopyTo(block, 0);
		Encoding.ASCII.GetBytes(watermark).CopyTo(block, 64);
		// A lastYear of 0 leaves these date numbers at zero, which BOOT-10 accepts. Any other year
		// also writes 1 into the two numbers before it.
		BitConverter.GetBytes(lastYear == 0 ? 0u : 1u).CopyTo(block, 157);
		BitConverter.GetBytes(lastYear == 0 ? 0u : 1u).CopyTo(block, 161);
		BitConverter.GetBytes(lastYear).CopyTo(block, 165);
		// The checksum comes from the game's own MakeCrc32 and is taken before its slot is
		// written. Adding 1 makes a stored value that differs from it.
		uint crc = T_48B00382.MakeCrc32(0xaa, block, 0, 4);
		BitConverter.GetBytes(goodChecksum ? crc : crc + 1).CopyTo(block, 185);
		// The 32 zero bytes go in front, giving 221 bytes in all.
		return new byte[32].Concat(block).ToArray();
	}

	// BOOT-10
	[Fact]
	public void BuildCheckShowsTheWatermarkAndQuitsOnABadOrExpiredConfig()
	{
		// A good block with no year shows its watermark and lets the game run.
		T_A6E913D1 master = Boot(go => go.AddComponent<T_3DD59789>().m_assetData = ConfigBlock("Review copy", 0, true));
		Assert.Equal("Review copy", master.m_watermark.WatermarkString);
		Assert.False(PlayerLoop.QuitRequested);

		PlayerLoop.Reset();
		// The same block with a checksum that does not match makes the game ask to quit. So does a
		// valid block whose year is 2020, as the test name says for an expired config.
		Boot(go => go.AddComponent<T_3DD59789>().m_assetData = ConfigBlock("Review copy", 0, false));
		Assert.True(PlayerLoop.QuitRequested);

		PlayerLoop.Reset();
		Boot(go => go.AddComponent<T_3DD59789>().m_assetData = ConfigBlock("Review copy", 2020, true));
		Assert.True(PlayerLoop.QuitRequested);
	}

	// BOOT-11
	[Fact]
	public void FunctionalityTesterComplainsWithoutAGameMaster()
	{
		// FunctionalityTester is placed with no game master booted. The test expects the error
		// line exactly twice over two frames.
		Place<FunctionalityTester>(new GameObject("tester"));
		Frames(2);
		Assert.Equal(2, PlayerLoop.Log.Count(l => l == "ERROR! Gamemaster is Null!"));
	}
}
