/*
 * Tests of the save system and story data, run on a booted GameMaster. Each test may write story
 * or game data into streaming assets, then boots through StartGame, which first resets
 * process-wide static state. StartGameWithSaves also starts the save manager, and the test then
 * drives saves, loads, backups, checkpoints and the model's locking by stepping frames.
 * ReadSaveFile undoes the on-disk save format so payloads can be checked as text. The varint and
 * string writers build binary schema and data by hand for the header reader. SavesMenu and
 * ModalPopup build the UI objects that the code under test looks for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Core.StoryData;
using UnityEngine;
using _169E4A3E;
using Xunit;

public class SaveStateTests : EngineTest
{
	// The registry is static, so every test names its objects with ids of its own.
	private readonly string m_id = Guid.NewGuid().ToString("N");

	// Story data as the exporter writes it: the item's owner is named by id before the character
	// itself is read.
	protected string StoryJson(int initialX = 2)
	{
		// With the default initialX of 2, variable x starts at 2, which later tests build on (2 +
		// 3 = 5 in the startup test). Each uniqueId ends with m_id, 32 hex digits from the "N"
		// format, so repeated runs never collide in the static registry.
		return "{\"variables\":[{\"nodeName\":\"x\",\"uniqueId\":\"var-x" + m_id + "\",\"initialValue\":" + initialX + "}]," +
			"\"items\":[{\"nodeName\":\"key\",\"uniqueId\":\"item-key" + m_id + "\",\"initalOwnedBy\":\"char-bob" + m_id + "\"}]," +
			"\"characters\":[{\"nodeName\":\"Bob\",\"uniqueId\":\"char-bob" + m_id + "\"},{\"nodeName\":\"Ann\",\"uniqueId\":\"char-ann" + m_id + "\"}]}";
	}

	// The story data file the game reads at start, XOR-encoded by the game's own codec.
	protected void WriteInitialData(string json)
	{
		// WriteEncoded comes from the test base; the game reads this path as
		// Data/InitialData.et.bytes under streaming assets.
		WriteEncoded(Path.Combine(Application.streamingAssetsPath, "Data", "InitialData.et.bytes"), json);
	}

	// The boot scene as the Player builds it, but without the asset config, whose build check
	// quits the game (BOOT-10 covers it). The process-wide state a fresh start would have is reset
	// first, since earlier tests ran in this process.
	protected T_A6E913D1 StartGame(bool withStory = true)
	{
		// When withStory is false, nothing is written here, which is how the no-story test boots
		// without a model.
		if (withStory)
		{
			WriteInitialData(StoryJson());
		}
		// These statics outlive a GameMaster, so a block flag, failed-load response, corrupted
		// slot number or setup state left by an earlier test would otherwise carry into this boot.
		T_745393DF.m_userFuncBlocked = false;
		GameDataSaveManager.s_SaveFunctionsBlocked = false;
		GameDataSaveManager.s_failedLoadLastAcceptedSlot = GameDataSaveManager.eBackupRecoveryResponse.kNone;
		GameDataBackupManager.s_corruptedSlot = -1;
		GameDataBackupManager.s_recoveryInProgress = false;
		GameDataBackupManager.s_shownBackupRecoveryStatusMessage = false;
		T_4374D5FF.onPrefsInitialized = null;
		T_4374D5FF.s_prefsInitialized = false;
		RST_MainMenuSavesMenu.s_savesSetup = RST_MainMenuSavesMenu.eSaveSetupState.kUnInitialized;
		// The backup managers live as long as the process; their coroutines ended with the last
		// test's GameMaster.
		typeof(GameDataBackupManager).GetField("_sInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// The fields are private statics, so they are reached by reflection; if either field is
		// renamed, GetField returns null and SetValue throws a NullReferenceException here.
		typeof(FarewellBackupManager).GetField("s_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		// The callback adds these components to the GameMaster's object as part of the boot, so
		// they are present before the first frame runs.
		T_A6E913D1 gm = BootGameMaster(g =>
		{
			g.AddComponent<T_14474339>();
			g.AddComponent<T_7642E9D5>();
			g.AddComponent<MouseManager>();
			g.AddComponent<T_BED54664>();
			g.AddComponent<PrototyperClient>();
		});
		// Two frames let startup finish; the assertion checks that a boot without the asset config
		// did not ask the player loop to quit.
		Frames(2);
		Assert.False(PlayerLoop.QuitRequested);
		return gm;
	}

	// StartGame, then the save system starts as it does once the UI scene is in: preferences are
	// made, the slot headers read, and slot 0, which does not exist yet, is saved with a backup.
	protected T_A6E913D1 StartGameWithSaves()
	{
		T_A6E913D1 gm = StartGame();
		// Initialize only starts the work; the 30 frames let the headers load and let slot 0 and
		// its first backup be written. The corrupt-slot test counts that backup as one of its two.
		gm.m_saveManager.Initialize();
		Frames(30);
		return gm;
	}

	// StartGameWithSaves, in the first scene of episode 1 with an outfit on.
	private T_A6E913D1 StartGameInTheFirstScene()
	{
		T_A6E913D1 gm = StartGameWithSaves();
		// The scene name matters: checkpoint E1_S01_A belongs to E1_S01, and the
		// dropped-checkpoint test moves to E1_S02 to see it discarded.
		gm.m_gameDataManager.currentEpisode = new JALVEVIA.T_3502BF5D { nodeName = "E1" };
		gm.m_gameDataManager.currentScene = new JALVEVIA.T_D81BBCF4 { nodeName = "E1_S01" };
		gm.m_gameDataManager.currentOutfitObject = new JALVEVIA.T_50C082ED { nameKey = "OUTFIT" };
		return gm;
	}

	// The popup window of the UI scene, which the repo does not hold.
	protected static T_B64E1BAE ModalPopup()
	{
		// A component added to an inactive object does not get Awake or OnEnable until the object
		// is activated, so the popup sees its labels already assigned when it starts.
		var window = new GameObject("ModalPopup");
		window.SetActive(false);
		T_B64E1BAE popup = window.AddComponent<T_B64E1BAE>();
		popup.m_title = new GameObject("Title").AddComponent<T_A243E23D>();
		popup.m_message = new GameObject("Message").AddComponent<T_A243E23D>();
		popup.m_yesLabel = new GameObject("Yes").AddComponent<T_A243E23D>();
		popup.m_noLabel = new GameObject("No").AddComponent<T_A243E23D>();
		window.SetActive(true);
		return popup;
	}

	protected string SlotFolder(T_A6E913D1 gm, string name)
	{
		// Gives the folder for names such as "SLOT_00", "SLOT_01", "Bonus00" or "Named".
		return Path.Combine(gm.m_saveManager.GenericSlotPath, name);
	}

	// Undoes the save file format: marker, MD5 of the plain payload, scrambled payload.
	protected static string ReadSaveFile(string path)
	{
		// Layout: bytes 0 to 3 are the marker, bytes 4 to 19 are the MD5 hash, and the payload
		// starts at byte 20.
		byte[] file = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { (byte)'Q', (byte)'7', (byte)'n', 0xAA }, file.Take(4).ToArray());
		byte[] payload = file.Skip(20).ToArray();
		// ScrambleByteArray works in place, and applying it to the stored bytes gives back the
		// plain payload, so the hash below is checked against the unscrambled data.
		FileUtils.ScrambleByteArray(payload);
		Assert.Equal(MD5.HashData(payload), file.Skip(4).Take(16).ToArray());
		return Encoding.ASCII.GetString(payload);
	}

	[Fact]
	public void StoryDataPointersAreFixedUpOnceTheirObjectsAreRegistered()
	{
		// Owner pointers are stored as ids, so right after reading, initalOwnedBy is still null.
		// PostLoad registers the objects and FixupPointers then resolves each pending id.
		ExportedStoryGraph graph = T_637DB83B.DeserializeJsonObject<ExportedStoryGraph>(StoryJson());
		Assert.Null(graph.items[0].initalOwnedBy);
		graph.PostLoad(null);
		T_FC8F80C9.FixupPointers();
		Assert.Same(graph.characters[0], graph.items[0].initalOwnedBy);
		// The dictionary key is "bob", lower case, while the character's nodeName is "Bob".
		Assert.Same(graph.characters[0], graph.characterDictionary["bob"]);
		Assert.Same(graph.variables[0], T_FC8F80C9.GetRegisteredObject("var-x" + m_id));
	}

	[Fact]
	public void WrittenDataHoldsPropertiesOnlyWithPointersAsIdsAndReadsBackByItsTypeName()
	{
		// The graph is registered and fixed up first, so the copy read back below can resolve its
		// owner id to the same character.
		ExportedStoryGraph graph = T_637DB83B.DeserializeJsonObject<ExportedStoryGraph>(StoryJson());
		graph.PostLoad(null);
		T_FC8F80C9.FixupPointers();
		// The streamlined format writes the "$type" name, writes each pointer as its id string,
		// and leaves out characterDictionary, which the three Contains checks confirm.
		string json = T_637DB83B.SerializeObject(graph, T_30B8C6F6.eSerializeFormat.kStreamlined);
		Assert.Contains("\"$type\":\"Core.StoryData.ExportedStoryGraph\"", json);
		Assert.Contains("\"initalOwnedBy\":\"char-bob" + m_id + "\"", json);
		Assert.DoesNotContain("characterDictionary", json);
		// The non-generic overload takes the type from "$type", so the cast yields an
		// ExportedStoryGraph.
		ExportedStoryGraph copy = T_637DB83B.DeserializeJsonObject(json) as ExportedStoryGraph;
		Assert.Equal(2, copy.variables[0].initialValue);
		// A pointer is resolved when it is read, to the object registered under the id by then.
		Assert.Same(graph.characters[0], copy.items[0].initalOwnedBy);
	}

	// SAVE-1
	[Fact]
	public void ASlotIsSavedAsAHashedScrambledFileAndLoadsBack()
	{
		// The game data holds no outfit, so the save data finds no saved outfit and still loads.
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\"}");
		// The game data holds one episode only, and loading still reaches the critical-data state.
		T_A6E913D1 gm = StartGameWithSaves();
		Assert.Equal(GameDataManager.eLoadedState.kCriticalDataLoaded, gm.m_gameDataManager.m_loadedState);
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.SetValue("x", 7);
		bool saved = false;
		// The handler is attached before SaveToSlot because the save completes in later frames,
		// not inside the call.
		gm.m_saveManager.onSaveOperationsComplete += () => saved = true;
		Assert.True(gm.m_saveManager.SaveToSlot(0));
		Frames(5);
		Assert.True(saved);
		Assert.Contains("\"currentValue\":7", ReadSaveFile(Path.Combine(SlotFolder(gm, "SLOT_00"), "Data.Save")));
		Assert.Contains("\"$type\":\"GameDataSave\"", ReadSaveFile(Path.Combine(SlotFolder(gm, "SLOT_00"), "Header.Save")));

		// Setting x to 1 first makes the load visible: only a restore brings it back to 7.
		model.SetValue("x", 1);
		bool loaded = false;
		gm.m_saveManager.onGameDataLoaded += () => loaded = true;
		Assert.True(gm.m_saveManager.LoadFromSlot(0));
		Frames(3);
		Assert.True(loaded);
		Assert.Equal(7, model.GetVal("x"));

		// A save to a named folder writes the same format.
		Assert.True(gm.m_saveManager.SaveToLocation("Named"));
		Frames(5);
		Assert.Contains("\"$type\":\"GameDataSave\"", ReadSaveFile(Path.Combine(SlotFolder(gm, "Named"), "Header.Save")));

		// A slot whose file cannot be opened fails that save alone; the next save is made.
		Directory.CreateDirectory(Path.Combine(SlotFolder(gm, "SLOT_01"), "Data.Save"));
		Assert.True(gm.m_saveManager.SaveToSlot(1));
		Frames(3);
		Assert.True(gm.m_saveManager.SaveToSlot(0));
	}

	// SAVE-1 (corrupt branch), SAVE-3
	[Fact]
	public void ACorruptSlotIsRecoveredFromItsLatestBackup()
	{
		T_A6E913D1 gm = StartGameWithSaves();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.SetValue("x", 5);
		Assert.True(gm.m_gameStateManager.SaveCurrentModel());
		Frames(30);
		// Sorting by name, the second backup is the newer one: the first comes from
		// StartGameWithSaves and the second from SaveCurrentModel, and only the second holds x =
		// 5.
		string[] backups = Directory.GetDirectories(gm.m_saveManager.GenericSlotPath, "BackupSave_00_*").OrderBy(d => d).ToArray();
		Assert.Equal(2, backups.Length);
		Assert.Contains("\"currentValue\":5", ReadSaveFile(Path.Combine(backups[1], "Data.Save")));
		Assert.True(File.Exists(Path.Combine(backups[1], "Header.Save")));

		string data = Path.Combine(SlotFolder(gm, "SLOT_00"), "Data.Save");
		byte[] corrupt = File.ReadAllBytes(data);
		// Byte 30 lies inside the payload, which starts at byte 20, so flipping it makes the
		// stored MD5 no longer match and the load reports slot 0 as corrupt.
		corrupt[30] ^= 0xFF;
		File.WriteAllBytes(data, corrupt);
		// x is moved to 9 so that a successful recovery must bring back the backup's 5.
		model.SetValue("x", 9);
		T_B64E1BAE popup = ModalPopup();
		// One frame passes with the popup in place before the load is asked for.
		Frames(1);
		Assert.True(gm.m_gameStateManager.LoadCurrentModel(0));
		Frames(3);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(popup));
		Assert.Equal(0, GameDataBackupManager.s_corruptedSlot);
		// Yes accepts recovery. A second GetLatestBackup right after returns false and logs,
		// because a retrieval is already running.
		popup.YesPressed();
		Assert.False(GameDataBackupManager.Singleton.GetLatestBackup(0, null));
		Assert.Contains("Cannot retrieve latest backup because a retrieval is already in progress", PlayerLoop.Log);
		// After 20 frames the model holds the backup's value and the slot file itself has been
		// rewritten with it.
		Frames(20);
		Assert.Equal(5, model.GetVal("x"));
		Assert.Contains("\"currentValue\":5", ReadSaveFile(data));
		// The recovered save is reported once the player closes the message.
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(popup));
		// The second Yes closes the status message, which clears the corrupted slot to -1 and ends
		// the recovery flag.
		popup.YesPressed();
		Assert.Equal(-1, GameDataBackupManager.s_corruptedSlot);
		Assert.False(GameDataBackupManager.s_recoveryInProgress);
	}

	// SAVE-2
	[Fact]
	public void SlotHeadersCarryEpisodeProgressAndTheSaveDate()
	{
		T_A6E913D1 gm = StartGameWithSaves();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		// The header keeps the states in the order the episodes were added: E1 finished, then E2
		// in progress.
		model.episodes.Add(new EpisodePlaythroughModel("E1") { episodeState = EpisodePlaythroughModel.eEpisodePlayState.kFinished });
		model.episodes.Add(new EpisodePlaythroughModel("E2") { episodeState = EpisodePlaythroughModel.eEpisodePlayState.kInProgress });
		Assert.True(gm.m_saveManager.SaveToSlot(1));
		Frames(5);
		// Clearing the cached header forces LoadAllHeaders to read slot 1 back from disk.
		gm.m_saveManager.m_currentHeaderSlots[1] = null;
		bool headersLoaded = false;
		gm.m_saveManager.onHeadersLoaded += () => headersLoaded = true;
		Assert.True(gm.m_saveManager.LoadAllHeaders());
		Frames(5);
		Assert.True(headersLoaded);
		GameDataSave header = gm.m_saveManager.m_currentHeaderSlots[1];
		Assert.Equal(new[] { EpisodePlaythroughModel.eEpisodePlayState.kFinished, EpisodePlaythroughModel.eEpisodePlayState.kInProgress }, header.cachedEpisodes);
		// No current episode was set on the data manager here, and the header holds this key
		// instead of an episode name.
		Assert.Equal("GLOBAL_CODE_READYTOSTARTEPISODE", header.currentEpisode);
		// The day-first string has no zero padding; for example, 5 June 2020 gives "5 / 6 / 2020".
		Assert.Equal(string.Format("{0} / {1} / {2}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year), header.GetDateStringDayFirst());
		// Slot 2 was never saved, so its header stays null.
		Assert.Null(gm.m_saveManager.m_currentHeaderSlots[2]);
	}

	/// <summary>
	/// Writes an unsigned LEB128-style varint: seven bits per byte, low bits first, with the top
	/// bit set while more bytes follow. For example, 200 gives 0xC8 0x01 and 4040 gives 0xC8 0x1F.
	/// Because of the do-while, 0 still writes one zero byte.
	/// </summary>
	private static void WriteVarint(List<byte> bytes, ulong value)
	{
		do
		{
			byte b = (byte)(value & 0x7F);
			value >>= 7;
			bytes.Add(value != 0 ? (byte)(b | 0x80) : b);
		}
		while (value != 0);
	}

	private static void WriteString(List<byte> bytes, string text)
	{
		// The length counts chars, which equals the UTF-8 byte count only for ASCII text; every
		// string written here is ASCII.
		WriteVarint(bytes, (ulong)text.Length);
		bytes.AddRange(Encoding.UTF8.GetBytes(text));
	}

	// Field header: field number and wire type (4 is kVarLen).
	private static void WriteHeader(List<byte> bytes, int field, int wireType)
	{
		// For example, field 8 with wire type 4 gives (8 << 3) | 4 = 68, and field 7 with wire
		// type 0 gives 56.
		WriteVarint(bytes, (ulong)((field << 3) | wireType));
	}

	// The PBL reader reads a header stored in the binary data format through the global schema.
	[Fact]
	public void APblHeaderIsReadThroughTheSchemaLevelByLevel()
	{
		// After the marker bytes, the schema lists two types by id. Type 100, GameDataSave, has
		// fields 1 to 3. Type 101 has one field, numbered 2, named uniqueId.
		List<byte> schema = new List<byte> { 80, 66, 76, 170 };
		WriteVarint(schema, 2);
		WriteVarint(schema, 100);
		WriteString(schema, "GameDataSave");
		WriteVarint(schema, 3);
		WriteVarint(schema, 1); WriteString(schema, "currentEpisode");
		WriteVarint(schema, 2); WriteString(schema, "cachedEpisodes");
		WriteVarint(schema, 3); WriteString(schema, "saveDate");
		WriteVarint(schema, 101);
		WriteString(schema, "_169E4A3E.T_78CE2E9C");
		WriteVarint(schema, 1);
		WriteVarint(schema, 2); WriteString(schema, "uniqueId");
		// The schema must be loaded globally before ReadFromBuffer, which reads the data through
		// it.
		string schemaPath = Path.Combine(Application.streamingAssetsPath, "StoryTellerData.pbl");
		File.WriteAllBytes(schemaPath, schema.ToArray());
		_13CE7116D.T_88C054AC.LoadGlobalSchema(schemaPath);

		// The data names type 100, then gives fields by number. Fields 7 and 8 are unknown to the
		// schema, and the reader has to skip them by wire type; the 200-char string needs a
		// two-byte length (0xC8 0x01).
		List<byte> data = new List<byte> { 80, 66, 76, 170 };
		WriteVarint(data, 100);
		WriteHeader(data, 7, 0); WriteVarint(data, 1);   // a field the schema does not know
		WriteHeader(data, 8, 4); WriteString(data, new string('j', 200));   // another, with a two-byte length
		WriteHeader(data, 1, 4); WriteString(data, "E2");
		WriteHeader(data, 2, 4); WriteVarint(data, 3); WriteVarint(data, 2); WriteVarint(data, 2); WriteVarint(data, 3);
		// The day, month and year appear doubled (10, 12, 4040), and the assertion below reads
		// them back as 5 / 6 / 2020.
		WriteHeader(data, 3, 4); WriteVarint(data, 5); WriteVarint(data, 1); WriteVarint(data, 3); WriteVarint(data, 10); WriteVarint(data, 12); WriteVarint(data, 4040);
		// A 0 closes the GameDataSave level, and the level of type 101 follows. Its uniqueId lands
		// on the same header object, which is why the header is registered under that id.
		WriteVarint(data, 0); WriteVarint(data, 101);
		WriteHeader(data, 2, 4); WriteString(data, "header" + m_id);
		WriteVarint(data, 0); WriteVarint(data, 0);

		GameDataSave header = GameDataSave.ReadFromBuffer(data.ToArray());
		Assert.Equal("E2", header.currentEpisode);
		Assert.Equal(new[] { EpisodePlaythroughModel.eEpisodePlayState.kInProgress, EpisodePlaythroughModel.eEpisodePlayState.kFinished }, header.cachedEpisodes);
		Assert.Equal("5 / 6 / 2020", header.GetDateStringDayFirst());
		Assert.Same(header, T_FC8F80C9.GetRegisteredObject("header" + m_id));
		// For E2 the second cached state is the one that counts.
		Assert.True(header.HasCurrentEpisodeBeenCompleted());

		// A null buffer gives null and a log line instead of an exception.
		Assert.Null(GameDataSave.ReadFromBuffer(null));
		Assert.Contains("GameDataSave.ReadFromBuffer: Could not read, passed buffer is null.", PlayerLoop.Log);
	}

	// SAVE-4
	[Fact]
	public void TheBonusEpisodeIsSavedApartAndRestoredFromItsOwnFile()
	{
		T_A6E913D1 gm = StartGameWithSaves();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		// With episode E4 current, saving the model also writes the bonus folder. That folder
		// holds only the E4 checkpoint, not the E1 one, and no header.
		gm.m_gameDataManager.currentEpisode = new JALVEVIA.T_3502BF5D { nodeName = "E4" };
		model.AddModifyCheckpoint(new CheckpointModel { pointIdentifier = "E4_S01" });
		model.AddModifyCheckpoint(new CheckpointModel { pointIdentifier = "E1_S01_A" });
		Assert.True(gm.m_gameStateManager.SaveCurrentModel());
		Frames(10);
		string bonus = SlotFolder(gm, "Bonus00");
		string saved = ReadSaveFile(Path.Combine(bonus, "Data.Save"));
		Assert.Contains("E4_S01", saved);
		Assert.DoesNotContain("E1_S01_A", saved);
		Assert.False(File.Exists(Path.Combine(bonus, "Header.Save")));

		model.RemoveCheckpoint("E4_S01");
		// After the checkpoint is removed, the bonus file alone restores it.
		gm.m_gameStateManager.LoadAndReconcileFarewellData(0);
		Frames(3);
		Assert.True(model.HasCheckpoint("E4_S01"));

		// A bonus save asked for while another save runs is made once that one ends.
		Assert.True(gm.m_saveManager.SaveToSlot(0));
		// SaveToSlot has started a save, so SaveFarewell returns false; the manager retries it
		// once that save ends, and the log shows the retry.
		Assert.False(gm.m_saveManager.SaveFarewell(0));
		Frames(5);
		Assert.Contains("Performing Retried Farewell Save", PlayerLoop.Log);
		Frames(5);
		// So is a bonus load.
		model.RemoveCheckpoint("E4_S01");
		Assert.True(gm.m_saveManager.SaveToSlot(0));
		// LoadFarewell returns true even while the slot save runs; the load takes effect once that
		// save ends, within the ten frames.
		Assert.True(gm.m_saveManager.LoadFarewell(0));
		Frames(10);
		Assert.True(model.HasCheckpoint("E4_S01"));

		// Trashing the bonus save deletes only the bonus data file; slot 0 stays. LoadFarewell
		// then has nothing to read, so the checkpoint removed earlier stays absent.
		gm.m_saveManager.TrashFarewell(0);
		Assert.False(File.Exists(Path.Combine(bonus, "Data.Save")));
		Assert.True(File.Exists(Path.Combine(SlotFolder(gm, "SLOT_00"), "Data.Save")));
		Assert.False(gm.m_saveManager.LoadFarewell(0));
		Assert.False(model.HasCheckpoint("E4_S01"));
	}

	// SAVE-5
	[Fact]
	public void StartupBindsTheStoryDataAndRunsCommandsOnIt()
	{
		// The model is built from the story data during boot, so no save setup is needed here; x
		// starts at 2.
		T_A6E913D1 gm = StartGame();
		Core.StoryData.GameStateManager manager = gm.m_gameStateManager;
		Assert.True(manager.CurrentModelExists());
		Assert.Equal(2, manager.GetCurrentModel().GetVal("x"));
		List<string> changed = new List<string>();
		// The handler gets the changed variable's model, so the cast gives its name.
		manager.OnValueChange += value => changed.Add((value as GameStateVariableModel).Name());
		manager.ExecuteCommand(new STModifyValueCommand { variable = "x", thisOp = STModifyValueCommand.eValueOp.kAdd, opVal = 3 });
		Assert.Equal(5, manager.GetCurrentModel().GetVal("x"));
		Assert.Equal(new[] { "x" }, changed);
		// A float key that was never set reads as positive infinity. Keys are matched without
		// regard to case: "k" is set and "K" is read.
		Assert.Equal(float.PositiveInfinity, manager.GetFloatValue("k"));
		manager.SetFloatValue("k", 1f);
		Assert.Equal(1f, manager.GetFloatValue("K"));
	}

	[Fact]
	public void WithoutStoryDataTheGameStartsWithNoModel()
	{
		T_A6E913D1 gm = StartGame(false);
		Assert.False(gm.m_gameStateManager.CurrentModelExists());
		Assert.Contains("Could not find initial data file in streaming assets. There will be no characters, items, or variables.", PlayerLoop.Log);
	}

	// SAVE-6
	[Fact]
	public void TheModelQueuesChangesWhileLockedAndSavesItsState()
	{
		T_A6E913D1 gm = StartGame();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.SetValue("x", 5);
		// While the model is locked, changes are queued. Getters already see them (5 + 2 + 2 = 9,
		// owner Ann, flag set), but the stored fields keep their old values (5, Bob, no flags)
		// until the unlock applies the queue.
		model.LockOutPropertyChanges();
		model.AddValue("x", 2);
		model.AddValue("x", 2);
		model.Give("key", "Ann");
		model.SetFlag("door_open", true);
		Assert.Equal(9, model.GetVal("x"));
		Assert.Equal(5, model.variables[0].currentValue);
		Assert.Equal("Ann", model.GetOwner("key"));
		Assert.Equal("Bob", model.items[0].CurrentOwner());
		Assert.True(model.GetFlag("door_open"));
		Assert.Empty(model.flags);
		model.UnLockPropertyChanges();
		Assert.Equal(9, model.variables[0].currentValue);
		Assert.Equal("Ann", model.items[0].CurrentOwner());
		Assert.Equal(new[] { "door_open" }, model.flags);

		model.AddMajorChoice("SAVED_KATE");
		// After the round trip, each variable points at the same story variable object as the
		// original, not a new copy.
		GameStateModel copy = GameStateModel.ReadFromBuffer(model.WriteToBuffer());
		Assert.Equal(9, copy.variables[0].currentValue);
		Assert.Same(model.variables[0].storyVariable, copy.variables[0].storyVariable);
		Assert.Equal("Ann", copy.items[0].CurrentOwner());
		Assert.Equal(new[] { "door_open" }, copy.flags);
		Assert.Equal(new[] { "SAVED_KATE" }, copy.majorChoiceVariables);

		// With audio on, a textured item given to a name that is no character loses its owner, as without audio.
		new GameObject("AudioManager").AddComponent<CriAudioManager>();
		model.items[0].storyItem.textureName = "key";
		// Give returns the previous owner, and a name that is no character leaves the owner as the
		// empty string.
		Assert.Equal("Ann", model.Give("key", "Nobody"));
		Assert.Equal(string.Empty, model.GetOwner("key"));
	}

	// SAVE-7
	[Fact]
	public void ACheckpointRestoresTheStateItWasTakenIn()
	{
		T_A6E913D1 gm = StartGameInTheFirstScene();
		Core.StoryData.GameStateManager manager = gm.m_gameStateManager;
		GameStateModel model = manager.GetCurrentModel();
		model.SetValue("x", 4);
		// The checkpoint also starts a save, which is why slot 0 holds it after five frames.
		manager.CheckpointCurrentModel("E1_S01_A", "node1", false);
		Assert.True(manager.CurrentModelHasCheckpoint("E1_S01_A"));
		Frames(5);
		// The save the checkpoint starts holds the checkpoint.
		Assert.Contains("\"pointIdentifier\":\"E1_S01_A\"", ReadSaveFile(Path.Combine(SlotFolder(gm, "SLOT_00"), "Data.Save")));
		// A checkpoint name gives 3 and a name that is not one gives 2, as the assertions fix.
		Assert.Equal(3, _15C6DD6D9.T_DEAA561E.GetCheckpointNumber("E1_S01_A"));
		Assert.Equal(2, _15C6DD6D9.T_DEAA561E.GetCheckpointNumber("NotACheckpoint"));

		// Changes made after the checkpoint are undone in the same frame by LoadLastCheckpoint,
		// including a flag that did not exist then.
		model.SetValue("x", 8);
		model.SetFlag("late_flag", true);
		manager.LoadLastCheckpoint();
		Assert.Equal(4, model.GetVal("x"));
		Assert.False(model.GetFlag("late_flag"));
		Assert.Equal("E1_S01_A", manager.GetLastCheckpointIdentifier());
	}

	// SAVE-9
	[Fact]
	public void DeltasQueuedOnTheLockedModelReplaceTheirValuesOnUnlock()
	{
		T_A6E913D1 gm = StartGame();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		// Before the lock, SetGameTime writes the field directly; during the lock, the getter
		// shows 42 while the field keeps 10.
		model.SetGameTime(10f);
		model.LockOutPropertyChanges();
		model.SetGameTime(42f);
		model.SetTimeInGame(7f);
		// "k" was not in the dictionary, so the queued add gives 1.5, and a missing key reads as
		// the given default of 0.
		model.ModifyAddFloatDictValue("k", 1.5f);
		model.ModifyAddInfoCastValue("cast", "seen");
		Assert.Equal(42f, model.GetGameTime());
		Assert.Equal(10f, model.gameTime);
		Assert.Equal(1.5f, model.GetFloatDictValue("k", 0f));
		Assert.Equal(0f, model.GetFloatDictValue("other", 0f));
		Assert.Equal("seen", model.GetInfoCastValue("cast", "none"));
		model.UnLockPropertyChanges();
		Assert.Equal(42f, model.gameTime);
		Assert.Equal(7f, model.timeInGame);
		Assert.Equal(1.5f, model.floatValuesDict["k"]);
		Assert.Equal("seen", model.infoCastCache["cast"]);

		// The removal delta reports false for the key it removes and true for any other key asked
		// with true. With the model unlocked, applying it removes "k" at once.
		FloatValueDelta removal = new FloatValueDelta("k", 0f, GameStateModelListChange.eListOperationType.kRemove);
		Assert.False(removal.HasFloatValueKey("k", true));
		Assert.True(removal.HasFloatValueKey("other", true));
		removal.ApplyToGameState();
		Assert.False(model.HasFloatDictValue("k"));
	}

	// SAVE-11
	[Fact]
	public void DebugKeysSaveAndLoadSlotOne()
	{
		// The tester's object comes before the GameMaster, so it runs first each frame.
		Place<SaveLoadTester>(new GameObject("SaveLoadTester"));
		// The tester runs before any GameMaster exists, logs this error, and keeps running for the
		// keys pressed later.
		Frames(1);
		Assert.Contains("ERROR! Gamemaster is Null!", PlayerLoop.Log);
		T_A6E913D1 gm = StartGameWithSaves();
		gm.m_gameStateManager.GetCurrentModel().SetValue("x", 6);
		// W is held for one frame to save slot 1; the five frames after release let the save
		// finish.
		PlayerLoop.PressKey(KeyCode.W);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.W);
		Frames(5);
		Assert.Contains("\"currentValue\":6", ReadSaveFile(Path.Combine(SlotFolder(gm, "SLOT_01"), "Data.Save")));

		gm.m_gameStateManager.GetCurrentModel().SetValue("x", 1);
		// S loads slot 1 back, undoing the change to 1.
		PlayerLoop.PressKey(KeyCode.S);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.S);
		Frames(5);
		Assert.Equal(6, gm.m_gameStateManager.GetCurrentModel().GetVal("x"));
		Assert.False(GameStateModel.s_PrintLoadedDifferences);

		// With the save manager removed, W logs an error instead of saving.
		gm.m_saveManager = null;
		PlayerLoop.PressKey(KeyCode.W);
		Frames(1);
		Assert.Contains("ERROR! No Save Manager present!", PlayerLoop.Log);
	}

	// The game data file: two episodes and an outfit, as the exporter writes the data project.
	private static void WriteTwoEpisodesAndAnOutfit()
	{
		// The outfit entry carries a bundle name as well as its name key.
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"nameKey\":\"EPISODE_ONE\"}",
			"{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E2\",\"nameKey\":\"EPISODE_TWO\"}",
			"{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"Hoodie\",\"nameKey\":\"OUTFIT_HOODIE\",\"bundleName\":\"hoodie.bytes\"}");
	}

	private static T_A243E23D Label(Transform parent, string name)
	{
		var label = new GameObject(name).AddComponent<T_A243E23D>();
		label.transform.SetParent(parent, false);
		return label;
	}

	private static T_9E2FDFCF Button(Transform parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		// The button is built inactive so its Awake runs only after m_label is set, when the
		// object is activated.
		go.SetActive(false);
		T_9E2FDFCF button = go.AddComponent<T_9E2FDFCF>();
		button.m_label = Label(go.transform, "Label");
		go.SetActive(true);
		return button;
	}

	// The saves page of the settings window, which the UI scene holds: the window's option bar,
	// the slot menu and one entry per slot.
	private static RST_MainMenuSavesMenu SavesMenu()
	{
		var windowObject = new GameObject("SettingsWindow");
		windowObject.SetActive(false);
		T_CCEFA2EA window = windowObject.AddComponent<T_CCEFA2EA>();
		var bar = new GameObject("Options");
		bar.transform.SetParent(windowObject.transform, false);
		bar.AddComponent<UITable>();
		window.m_options = bar.AddComponent<MenuButtonBar>();
		window.m_options.m_table = bar.GetComponent<UITable>();
		// The option bar gets six buttons, each with a label.
		window.m_options.m_buttons = Enumerable.Range(0, 6).Select(i => Button(bar.transform, "Option" + i)).ToArray();

		var menuObject = new GameObject("SaveSelection");
		menuObject.SetActive(false);
		RST_MainMenuSavesMenu menu = menuObject.AddComponent<RST_MainMenuSavesMenu>();
		menu.m_window = window;
		menu.m_savesMenu = menuObject.AddComponent<T_51AF6A60>();
		// One entry is made for each slot the save manager has, wired back to the menu.
		menu.m_saves = new T_B64094DE[GameDataSaveManager.c_numSlots];
		for (int i = 0; i < menu.m_saves.Length; i++)
		{
			var entryObject = new GameObject("Slot" + i);
			entryObject.transform.SetParent(menuObject.transform, false);
			T_B64094DE entry = entryObject.AddComponent<T_B64094DE>();
			entry.m_selectionUI = menu;
			entry.m_button = Button(entryObject.transform, "Button");
			entry.m_trash = Button(entryObject.transform, "Trash");
			entry.m_episode = Label(entryObject.transform, "Episode");
			entry.m_scene = Label(entryObject.transform, "Scene");
			entry.m_date = Label(entryObject.transform, "Date");
			entry.m_new = Label(entryObject.transform, "New");
			entry.m_currentSlot = new GameObject("Current");
			entry.m_currentSlot.transform.SetParent(entryObject.transform, false);
			menu.m_saves[i] = entry;
		}
		menuObject.AddComponent<UITable>();
		// The slot menu's buttons are the entries' main buttons, in slot order.
		menu.m_savesMenu.m_buttons = menu.m_saves.Select(entry => entry.m_button).ToList();
		return menu;
	}

	// SAVE-10
	[Fact]
	public void TheSavesMenuListsTheSlotsAndErasesOne()
	{
		WriteTwoEpisodesAndAnOutfit();
		T_A6E913D1 gm = StartGameWithSaves();
		RST_MainMenuSavesMenu menu = SavesMenu();
		// Slot 0 holds the save made by StartGameWithSaves, so after Setup and one frame it shows
		// data, a month-first date and the current-slot marker; slot 1 shows an empty date.
		menu.Setup();
		Frames(1);
		GameDataSave header = gm.m_saveManager.m_currentHeaderSlots[0];
		Assert.True(menu.m_saves[0].HasData());
		Assert.Equal(header.GetDateStringMonthFirst(), menu.m_saves[0].m_date.text);
		Assert.True(menu.m_saves[0].m_currentSlot.activeSelf);
		Assert.False(menu.m_saves[1].HasData());
		Assert.Equal(string.Empty, menu.m_saves[1].m_date.text);

		// Erasing deletes the slot's data file and its cached header.
		menu.m_saves[0].ConfirmTrash();
		Assert.False(File.Exists(Path.Combine(SlotFolder(gm, "SLOT_00"), "Data.Save")));
		Assert.False(menu.m_saves[0].HasData());
		Assert.Null(gm.m_saveManager.m_currentHeaderSlots[0]);

		// Headers asked for while a load runs are asked for again two seconds later.
		RST_MainMenuSavesMenu.s_savesSetup = RST_MainMenuSavesMenu.eSaveSetupState.kUnInitialized;
		// LoadFromSlot(-1) returns true and leaves a load running, so SetupInitialSaveHeaders
		// cannot finish and the state stays uninitialized; the 25 frames cover its retry.
		Assert.True(gm.m_saveManager.LoadFromSlot(-1));
		RST_MainMenuSavesMenu.SetupInitialSaveHeaders();
		Assert.Equal(RST_MainMenuSavesMenu.eSaveSetupState.kUnInitialized, RST_MainMenuSavesMenu.s_savesSetup);
		Frames(25);
		Assert.Equal(RST_MainMenuSavesMenu.eSaveSetupState.kInitialized, RST_MainMenuSavesMenu.s_savesSetup);
	}

	// A file without the marker is a bare hash and a plain payload; one shorter than a hash is
	// corrupt.
	[Fact]
	public void AnUnmarkedSaveLoadsAndATruncatedOneIsReported()
	{
		T_A6E913D1 gm = StartGameWithSaves();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.SetValue("x", 3);
		byte[] payload = model.WriteToBuffer();
		// The unmarked file is the 16-byte hash followed by the plain payload, next to an empty
		// header file, and loading it still restores x = 3.
		Directory.CreateDirectory(SlotFolder(gm, "SLOT_01"));
		File.WriteAllBytes(Path.Combine(SlotFolder(gm, "SLOT_01"), "Header.Save"), new byte[0]);
		File.WriteAllBytes(Path.Combine(SlotFolder(gm, "SLOT_01"), "Data.Save"), MD5.HashData(payload).Concat(payload).ToArray());
		model.SetValue("x", 1);
		Assert.True(gm.m_saveManager.LoadFromSlot(1));
		Frames(3);
		Assert.Equal(3, model.GetVal("x"));

		// Three bytes are fewer than the 16 of a hash, so the load is refused with a log line and
		// x keeps 3.
		File.WriteAllBytes(Path.Combine(SlotFolder(gm, "SLOT_01"), "Data.Save"), new byte[] { 1, 2, 3 });
		Assert.True(gm.m_saveManager.LoadFromSlot(1));
		Frames(3);
		Assert.Contains("GameDataSaveManager.CheckAndUnHashArray: Data passed was smaller than its expected hash", PlayerLoop.Log);
		Assert.Equal(3, model.GetVal("x"));
		// Truncated JSON gives null and a log line instead of an exception.
		Assert.Null(GameStateModel.ReadFromBuffer(Encoding.ASCII.GetBytes("{\"variables\":")));
		Assert.Contains("GameStateModel: Could not Deserialize Data: ", PlayerLoop.Log);
	}

	[Fact]
	public void ACheckpointOfAnotherSceneIsDroppedInsteadOfRestored()
	{
		T_A6E913D1 gm = StartGameInTheFirstScene();
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		model.SetValue("x", 4);
		gm.m_gameStateManager.CheckpointCurrentModel("E1_S01_A", "node1", false);
		Frames(5);
		model.SetValue("x", 8);
		// Moving to scene E1_S02 makes the E1_S01 checkpoint foreign: LoadLastCheckpoint leaves x
		// at 8 and clears the current checkpoint.
		gm.m_gameDataManager.currentScene = new JALVEVIA.T_D81BBCF4 { nodeName = "E1_S02" };
		gm.m_gameStateManager.LoadLastCheckpoint();
		Assert.Equal(8, model.GetVal("x"));
		Assert.False(model.HasCurrentCheckpoint());
	}
}
