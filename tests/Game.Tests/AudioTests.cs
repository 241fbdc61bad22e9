using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : EngineTest
{
	private T_A6E913D1 m_gameMaster;

	public AudioTests()
	{
		CriWare.Reset();
	}

	public override void Dispose()
	{
		base.Dispose();
		CriWare.Reset();
	}

	// A bank StreamingAssets/Audio/PC/Global/<category>.acb holding the given cues (the file name
	// is the category the manager files it under).
	internal static void Bank(string category, params string[] cues)
	{
		string folder = Path.Combine(Application.streamingAssetsPath, "Audio", "PC", "Global");
		Directory.CreateDirectory(folder);
		File.WriteAllBytes(Path.Combine(folder, category + ".acb"), new byte[] { 0 });
		foreach (string cue in cues)
			CriAtomExAcb.Declare(category + ".acb", new CriAtomEx.CueInfo
			{
				name = cue, length = 10000,
				type = cue.StartsWith("sel") ? CriAtomEx.CueType.SwitchSelector : CriAtomEx.CueType.Polyphonic,
				pos3dInfo = new CriAtomEx.CuePos3dInfo { minAttenuationDistance = 1f, maxAttenuationDistance = 20f }
			});
	}

	// What the boot scene holds for audio: the main camera, the GameMaster, CRI started (the
	// prefab Resources/Audio/CriAudio_Init does that in the game) and the audio manager, with the
	// bank Global.acb holding the given cues.
	private CriAudioManager Boot(params string[] cues)
	{
		Bank(CriAudioManager.GLOBAL_AUDIO, cues);
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		T_E7B3064D.s_uiSceneLoaded = null; // a fresh process: no handler of an earlier GameMaster
		m_gameMaster = new GameObject("GameMaster").AddComponent<T_A6E913D1>();
		Debug.logger.logEnabled = true;
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		return new GameObject("AudioManager").AddComponent<CriAudioManager>();
	}

	// The player's character, made the GameMaster's main character.
	private T_C3DD66D9 MainCharacter()
	{
		var character = new GameObject("Player").AddComponent<T_C3DD66D9>();
		m_gameMaster.SetMainCharacter(character);
		return character;
	}

	private static CriAudioManager.CriPlayParams Cue(string name)
	{
		return new CriAudioManager.CriPlayParams(name, CriAudioManager.GLOBAL_AUDIO);
	}

	private static List<CriAtomExPlayback> Playing(string cue)
	{
		return CriAtomExPlayback.Playing().Where(p => p.cueName == cue).ToList();
	}

	private static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
	}

	// AUD-1: the manager loads the bank found under the platform folder (one of no known category
	// is unloaded again), plays a cue with a token, pauses, resumes and stops every voice, and
	// reaches CRI's game variables.
	[Fact]
	public void ManagerPlaysPausesAndStopsCuesOfItsBanks()
	{
		Bank("Stray", "hum");
		CriAudioManager audio = Boot("rain");
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Stray as a valid cue sheet: Did you forget to add this category?"));
		Assert.DoesNotContain(Object.FindObjectOfType<CriAtom>().cueSheets, s => s.acbFile.EndsWith("Stray.acb"));
		CriAtomEx.DeclareGameVariable("wind", 3);
		Assert.Equal(10000, audio.getLength("rain", CriAudioManager.GLOBAL_AUDIO));
		Assert.NotNull(CriAtomListener.activeListener);

		CriAudioManager.PlayToken token = null;
		uint id = audio.PlaySound(Cue("rain"), ref token, 0);
		Assert.NotEqual(0u, id);
		Assert.True(audio.isSoundPlaying(Cue("rain")));
		Assert.Single(Playing("rain"));

		audio.PauseAllSounds();
		Assert.True(Playing("rain")[0].IsPaused());
		audio.UnpauseAllSounds();
		Assert.False(Playing("rain")[0].IsPaused());

		audio.StopAllSounds(true);
		Frames(5);
		Assert.Empty(Playing("rain"));
		Assert.Null(token.GetVoice(id));

		CriAudioManager.SetCriwareGameVariable("wind", 0.5f);
		Assert.Equal(0.5f, CriAtomEx.GetGameVariable("wind"));
	}

	[Fact]
	public void ManagerRefusesUnknownCuesAndNeedsACameraForItsListener()
	{
		CriAudioManager audio = Boot("rain");
		CriAudioManager.PlayToken token = null;
		Assert.Equal(0u, audio.PlaySound(Cue("thunder"), ref token, 0));
		Assert.Empty(CriAtomExPlayback.Playing());

		PlayerLoop.Reset();
		PlayerLoop.SetRoot(m_root);
		CriWare.Reset();
		T_E7B3064D.s_uiSceneLoaded = null; // a fresh process: no handler of an earlier GameMaster
		new GameObject("GameMaster").AddComponent<T_A6E913D1>();
		Debug.logger.logEnabled = true;
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		new GameObject("AudioManager").AddComponent<CriAudioManager>();
		Assert.Contains("There is no camera to attach a CriAtomListener to", PlayerLoop.Log);
	}

	// AUD-2: a voice obeys only the token of its latest play; a timed stop fades it out.
	[Fact]
	public void SoundInstanceObeysOnlyItsLatestToken()
	{
		CriAudioManager audio = Boot("rain");
		CriAudioManager.PlayToken token = null;
		uint first = audio.PlaySound(Cue("rain"), ref token, 0);
		CriSoundInstance voice = token.GetVoice(first);
		uint second = voice.Play(first);
		Assert.NotEqual(first, second);

		voice.Stop(first, 0.3f);
		Assert.False(voice.IsState(CriSoundInstance.ePlayStatus.kStopping));
		voice.Stop(second, 0.3f);
		Assert.True(voice.IsState(CriSoundInstance.ePlayStatus.kStopping));
		Frames(2);
		Assert.True(voice.IsState(CriSoundInstance.ePlayStatus.kStopping));
		Frames(3);
		Assert.Empty(Playing("rain"));
		Assert.True(CriSoundInstance.isDonePlaying(voice));
		Assert.True(CriSoundInstance.isDonePlaying(null));
	}

	// AUD-3: a blended emitter plays its cue as a 3D and a 2D voice sharing its volume.
	[Fact]
	public void EmitterSplitsItsVolumeBetweenA3DAndA2DVoice()
	{
		Boot("rain");
		Place<CriAudioEmitter>(new GameObject("rain"), e =>
		{
			e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global;
			e.m_volume = 1f; e.m_spatialBlend = 0.25f; e.m_useSpatialBlend = true;
		});
		Frames(4);
		List<CriAtomExPlayback> voices = Playing("rain");
		Assert.Equal(2, voices.Count);
		Assert.Equal(new[] { 0.25f, 0.75f }, voices.Select(v => v.volume).OrderBy(v => v).ToArray());
		Assert.Single(voices, v => v.source3d != null && v.source3d.position == Vector3.zero && v.volume == 0.25f);
	}

	[Fact]
	public void EmitterByDistancePlaysOnlyNearTheListener()
	{
		CriAudioManager audio = Boot("rain");
		var emitter = Place<CriAudioEmitter>(new GameObject("rain"), e =>
		{
			e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global;
			SetField(e, "m_playOnStart", false);
			SetField(e, "m_playByDistance", true);
		});
		emitter.transform.position = new Vector3(0f, 0f, 50f);
		Frames(2);
		Assert.Empty(Playing("rain"));
		emitter.transform.position = new Vector3(0f, 0f, 5f);
		Frames(2);
		Assert.Single(Playing("rain"));
		emitter.transform.position = new Vector3(0f, 0f, 50f);
		Frames(6);
		Assert.Empty(Playing("rain"));
	}

	[Fact]
	public void GatesAboveAnEmitterDecideWhetherItPlays()
	{
		Boot("rain");
		var room = new GameObject("gated");
		Place<CriAudioEmitterGate>(room, g => SetField(g, "m_gate", new ExpressionEval("never", 1, ExpressionEval.eOperator.Equals)));
		var emitterObject = new GameObject("rain");
		emitterObject.transform.SetParent(room.transform);
		Place<CriAudioEmitter>(emitterObject, e => { e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global; });
		var inner = new GameObject("inner");
		inner.transform.SetParent(emitterObject.transform);
		CriAudioEmitterGate misplaced = inner.AddComponent<CriAudioEmitterGate>();
		Frames(2);
		Assert.Empty(Playing("rain"));
		Assert.True(misplaced == null);
	}

	// AUD-4: the "Room" event starts and stops every emitter under the named room.
	[Fact]
	public void RoomEventStartsAndStopsItsEmitters()
	{
		Boot("rain", "wind");
		var room = Place<CriEmitterRoom>(new GameObject("lobby"), r => { r.m_fadeInTime = 0f; r.m_fadeOutTime = 0f; });
		foreach (string cue in new[] { "rain", "wind" })
		{
			var child = new GameObject(cue);
			child.transform.SetParent(room.transform);
			Place<CriAudioEmitter>(child, e => { e.m_cueName = cue; e.m_sheet = CriAudioEmitter.eCueSheet.Global; SetField(e, "m_playOnStart", false); });
		}
		Frames(2);
		Assert.Empty(CriAtomExPlayback.Playing());

		m_gameMaster.m_eventManager.FireCallbacks("Room", "lobby PLAY");
		Frames(1);
		Assert.Single(Playing("rain"));
		Assert.Single(Playing("wind"));
		Assert.Contains(room, CriEmitterRoom.s_playingRooms);

		m_gameMaster.m_eventManager.FireCallbacks("Room", "lobby STOP");
		Frames(5);
		Assert.Empty(CriAtomExPlayback.Playing());
		Assert.DoesNotContain(room, CriEmitterRoom.s_playingRooms);
	}

	[Fact]
	public void RoomsRefuseToNestOrToStandEmpty()
	{
		Boot("rain");
		var outer = Place<CriEmitterRoom>(new GameObject("outer"));
		var innerObject = new GameObject("inner");
		innerObject.transform.SetParent(outer.transform);
		var inner = Place<CriEmitterRoom>(innerObject);
		var emitterObject = new GameObject("rain");
		emitterObject.transform.SetParent(innerObject.transform);
		Place<CriAudioEmitter>(emitterObject, e => { e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global; });
		var empty = Place<CriEmitterRoom>(new GameObject("empty"));
		Frames(2);
		Assert.Contains("Cannot nest rooms: Destroying... inner", PlayerLoop.Log);
		Assert.True(inner == null);
		Assert.Contains("No Emitters Found under...empty", PlayerLoop.Log);
		Assert.False(empty.gameObject.activeSelf);
	}

	// AUD-5: the emitter event trigger sets the volume of the emitter it names, and plays it.
	[Fact]
	public void EmitterEventSetsVolumeAndPlaysTheNamedEmitter()
	{
		Boot("rain");
		var emitter = Place<CriAudioEmitter>(new GameObject("rain"), e =>
		{
			e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global; SetField(e, "m_playOnStart", false);
		});
		var trigger = new GameObject("trigger", typeof(BoxCollider));
		trigger.transform.SetParent(emitter.transform);
		trigger.AddComponent<T_6FCAC35B>();
		Frames(1);
		m_gameMaster.m_eventManager.FireCallbacks(T_6FCAC35B.c_callbackName, "Emitter rain VOLUME 0.5");
		Assert.Equal(0.5f, emitter.getEmitterVolume());
		m_gameMaster.m_eventManager.FireCallbacks(T_6FCAC35B.c_callbackName, "Emitter rain PLAY 1");
		Frames(1);
		Assert.Single(Playing("rain"));
	}

	// AUD-6: the "toggle" story event sets the volume of the emitter above the listener.
	[Fact]
	public void ToggleEventSetsTheEmitterVolume()
	{
		Boot("rain");
		var emitter = Place<CriAudioEmitter>(new GameObject("rain"), e => { e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global; });
		var listener = new GameObject("volume");
		listener.transform.SetParent(emitter.transform);
		listener.AddComponent<T_6A572427>();
		var orphan = new GameObject("orphan").AddComponent<T_6A572427>();
		Frames(3);
		m_gameMaster.m_eventManager.FireCallbacks("toggle", "audiovolume rain 0.5");
		Assert.Equal(0.5f, emitter.getEmitterVolume());
		Assert.Equal(0.5f, Playing("rain").Single().volume);
		m_gameMaster.m_eventManager.FireCallbacks("toggle", "audiovolume snow 0.1");
		Assert.Equal(0.5f, emitter.getEmitterVolume());
		Assert.Contains("No emitter was found on or above this gameobject: orphan", PlayerLoop.Log);
		Assert.False(orphan.gameObject.activeSelf);
	}

	// AUD-5: trigger zones under an emitter crossfade its cue, switch its selector label and set a
	// CRI game variable when the main character enters them, and ignore anything else.
	[Fact]
	public void TriggerZonesChangeTheirEmitterWhenTheMainCharacterEnters()
	{
		Boot("rain", "wind");
		CriAtomEx.DeclareGameVariable("weather", 0);
		var emitter = Place<CriAudioEmitter>(new GameObject("ambience"), e => { e.m_cueName = "rain"; e.m_sheet = CriAudioEmitter.eCueSheet.Global; });
		var crossfade = new GameObject("crossfade", typeof(BoxCollider));
		crossfade.transform.SetParent(emitter.transform);
		Place<T_6680E267>(crossfade, z => { z.m_cueName = "wind"; z.m_fadeInTime = 0f; z.m_fadeOutTime = 0f; });
		var variable = new GameObject("variable", typeof(BoxCollider));
		variable.transform.SetParent(emitter.transform);
		Place<T_95360F7D>(variable, z => { z.m_gameVariableID = 0; z.m_gameVarValue = 0.8f; });
		var empty = new GameObject("empty", typeof(BoxCollider));
		empty.transform.SetParent(emitter.transform);
		empty.AddComponent<T_6680E267>();
		T_C3DD66D9 lead = MainCharacter();
		var stranger = new GameObject("stranger", typeof(BoxCollider));
		Frames(3);
		Assert.Single(Playing("rain"));

		PlayerLoop.SendMessage(crossfade, "OnTriggerEnter", stranger.GetComponent<Collider>());
		PlayerLoop.SendMessage(variable, "OnTriggerEnter", stranger.GetComponent<Collider>());
		Assert.Equal("rain", emitter.m_cueName);
		Assert.Equal(0f, CriAtomEx.GetGameVariable("weather"));

		PlayerLoop.SendMessage(crossfade, "OnTriggerEnter", lead.GetComponent<Collider>());
		PlayerLoop.SendMessage(variable, "OnTriggerEnter", lead.GetComponent<Collider>());
		PlayerLoop.SendMessage(empty, "OnTriggerEnter", lead.GetComponent<Collider>());
		Frames(5);
		Assert.Equal("wind", emitter.m_cueName);
		Assert.Single(Playing("wind"));
		Assert.Empty(Playing("rain"));
		Assert.Equal(0.8f, CriAtomEx.GetGameVariable("weather"));
		Assert.Contains("Please add a Cue Name for empty: Will Not Crossfade", PlayerLoop.Log);
	}

	// AUD-7: a timeline cue event plays on its owner's object while the timeline plays and fades
	// out when the timeline stops; a game-variable event sets a CRI variable by id or by name.
	[Fact]
	public void TimelineSoundEventsPlayCuesAndSetGameVariables()
	{
		Boot("door");
		new GameObject("Timelines").AddComponent<T_14474339>();
		CriAtomEx.DeclareGameVariable("tension", 12);
		var owner = new _169E4A3E.T_4B84CB26 { Instance = new GameObject("Door") };
		var cue = new _15C6DD6D9.SoundCueEvent { owner = owner, Cue_Name = "door", Sheet_Name = CriAudioManager.GLOBAL_AUDIO, volume = 1f, pitch = 1f };
		T_14474339.UpdateTimelines(TimelineGamePlayState.Play);
		cue.Started();
		Assert.Single(Playing("door"));
		Assert.Equal(owner.Instance.transform.position, Playing("door")[0].source3d.position);
		cue.Ended();
		Frames(2);
		Assert.Single(Playing("door"));
		Frames(3);
		Assert.Empty(Playing("door"));

		new GameVariableTimelineEvent { gameVarName = "12", gameVarValue = 0.7f }.Started();
		Assert.Equal(0.7f, CriAtomEx.GetGameVariable("tension"));
		new GameVariableTimelineEvent { gameVarName = "tension", gameVarValue = 0.2f }.Started();
		Assert.Equal(0.2f, CriAtomEx.GetGameVariable("tension"));
		new GameVariableTimelineEvent { nodeName = "quiet" }.Started();
		Assert.Contains("The game variable for quiet is empty.", PlayerLoop.Log);
	}

	// AUD-8: a voice-over marker opens the burner phone and plays its line from the monologue
	// sheet, handing the voice to the subtitle window.
	[Fact]
	public void VoiceOverMarkerPlaysItsLineWithSubtitles()
	{
		Bank(CriAudioManager.MONOLOGUE, "vo01");
		Boot();
		var subtitles = Place<T_2F0DA2D9>(new GameObject("SubtitleWindow"), w =>
		{
			w.m_speech = new GameObject("Speech").AddComponent<T_A243E23D>();
			w.m_speechBG = new GameObject("SpeechBG").AddComponent<UISprite>();
			w.m_skipSprite = new GameObject("Skip").AddComponent<UISprite>();
			w.m_skipLabel = new GameObject("SkipLabel").AddComponent<T_A243E23D>();
			w.m_cantSkip = new GameObject("CantSkip");
		});
		var marker = new LB.TimelineMarkers.T_2D986866 { voClip = new DialogNodes.DialogLineNode { nodeName = "vo01", dialogText = "Where are you?" } };
		marker.Started();
		CriAtomExPlayback line = Playing("vo01").Single();
		Assert.EndsWith("Monologue", line.acb.acbPath.Replace(".acb", string.Empty));
		Assert.NotNull(subtitles.GetCurrentVoice());
		// The burner phone is asked to open (its window is UI content not built here).
		Assert.Contains("WindowManager.OpenWindow: no window named BurnerSMSWindow", PlayerLoop.Log);
		LB.TimelineMarkers.T_2D986866.Stop();
		Frames(5);
		Assert.Empty(Playing("vo01"));
	}

	// AUD-9: an audio object of a story beat plays its clip on the dialogue sheet until the voice
	// is done; pausing holds the voice, and resuming continues it until it is done.
	[Fact]
	public void AudioObjectPlaysItsClipUntilDone()
	{
		Bank(CriAudioManager.DIALOGUE, "line01");
		Boot();
		var audioObject = new _15C6DD6D9.T_7203ACD9 { voClip = new DialogNodes.MediaAssetNode { nodeName = "line01" } };
		Assert.True(audioObject.Trigger());
		Assert.Single(Playing("line01"));
		Assert.False(audioObject.IsComplete());
		audioObject.Trigger();
		Assert.Contains("Error in AudioObject.Trigger - audio object is already playing.", PlayerLoop.Log);
		CriAtomExPlayback.EndCue("line01");
		Assert.True(audioObject.IsComplete());

		audioObject.Trigger();
		Assert.False(audioObject.IsComplete());
		audioObject.Pause();
		Assert.True(Playing("line01").Single().IsPaused());
		audioObject.Resume();
		Assert.False(Playing("line01").Single().IsPaused());
		Assert.False(audioObject.IsComplete());
		CriAtomExPlayback.EndCue("line01");
		Assert.True(audioObject.IsComplete());
	}

	// AUD-10: the jukebox plays the chosen songs in a loop and logs what was listened to on Stop.
	[Fact]
	public void JukeboxLoopsThePlaylistAndStops()
	{
		CriAudioManager audio = Boot("songA", "songB");
		var songs = new List<JALVEVIA.T_FDC26BEF>
		{
			new JALVEVIA.T_FDC26BEF { cueName = "songA", sheetName = CriAudioManager.GLOBAL_AUDIO, songName = "A" },
			new JALVEVIA.T_FDC26BEF { cueName = "songB", sheetName = CriAudioManager.GLOBAL_AUDIO, songName = "B" },
		};
		var window = new GameObject("ZenJukeboxWindow").AddComponent<ZenLevelJukeboxWindow>();
		window.m_zenning = true;
		ZenJukebox jukebox = m_gameMaster.m_zenJukebox;
		jukebox.Start(songs);
		Assert.True(jukebox.isPlaying);
		Assert.Single(Playing("songA"));
		CriAtomExPlayback.EndCue("songA");
		Frames(3);
		Assert.Single(Playing("songB"));
		CriAtomExPlayback.EndCue("songB");
		Frames(3);
		Assert.Single(Playing("songA"));
		jukebox.Stop();
		Assert.False(jukebox.isPlaying);
	}

	// AUD-12: the audio debug window removes itself in a shipping build.
	[Fact]
	public void AudioDebugWindowRemovesItself()
	{
		Debug.logger.logEnabled = true;
		var go = new GameObject("AudioDebug");
		T_78AE466A debug = go.AddComponent<T_78AE466A>();
		Assert.True(debug == null);
		Assert.Contains("Audio Debug is not enabled. Set AUDIO_DEBUG in unity player settings", PlayerLoop.Log);
	}

	// The main menu as the menu window's prefab holds it: the news ticker, the version, profile and
	// save-slot labels, the menu buttons, the account page and the five-prompt option bar.
	private static MainMenu MainMenuPage()
	{
		var page = new GameObject("MainMenu");
		page.SetActive(false);
		MainMenu menu = page.AddComponent<MainMenu>();
		menu.m_scrollingPanel = UiWorld.Child<UIPanel>(menu, "News");
		menu.m_scrollingLabel = UiWorld.Label(menu.m_scrollingPanel, "NewsLabel");
		menu.m_scrollingTween = menu.m_scrollingLabel.gameObject.AddComponent<TweenPosition>();
		menu.m_scrollingTweenReset = menu.m_scrollingLabel.gameObject.AddComponent<T_2C4BC087>();
		menu.m_scrollingTweenReset.m_tween = menu.m_scrollingTween;
		menu.m_versionLabel = UiWorld.Child<UILabel>(menu, "Version");
		menu.m_profileLabel = UiWorld.Label(menu, "Profile");
		menu.m_saveSlotLabel = UiWorld.Child<UILabel>(menu, "SaveSlot");
		menu.m_topRightTable = UiWorld.Child<UITable>(menu, "TopRight");
		menu.m_buttons = UiWorld.Menu(menu, 3);
		menu.m_exitButton = UiWorld.Button(menu, "Exit");
		menu.m_seAccountUI = UiWorld.Child<OnlineAccountUI>(menu, "Account");
		menu.m_options = UiWorld.Bar(menu, 5);
		menu.m_window = UiWorld.Window<MainMenuWindow>("MainMenuWindow", w =>
		{
			w.m_titleImage = new GameObject("TitleImage");
			w.m_titleContinue = UiWorld.Button(w, "Continue");
			w.m_mainMenu = menu;
		});
		page.SetActive(true);
		return menu;
	}

	// AUD-11: once the UI has loaded, the menu's sounds are set up: the hover, select and back
	// sounds follow the chosen set, and showing the main menu fades in the music of the current
	// episode's menu once.
	[Fact]
	public void MainMenuFadesInTheEpisodesMenuMusic()
	{
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E2\",\"initialMenu\":\"menu2\",\"m_children\":[" +
			"{\"$type\":\"JALVEVIA.T_224FE4D7\",\"nodeName\":\"E2_Menu\",\"uniqueId\":\"menu2\"}]}",
			"{\"$type\":\"JALVEVIA.T_50C082ED\",\"nodeName\":\"Hoodie\",\"nameKey\":\"OUTFIT_HOODIE\",\"bundleName\":\"hoodie.bytes\"}");
		Bank(CriAudioManager.GLOBAL_AUDIO, "Ep1MenuMusic", "Ep2MenuMusic", "MenuAmb", "E2MenuAmb");
		var camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		UiWorld.FreshProcess();
		T_408CFC35.s_menuMusicToken = null; // a fresh process: no menu music of an earlier test
		T_408CFC35.s_menuMusicTokenID = 0;
		UiWorld.Boot();
		new GameObject("CriWareInitializer").AddComponent<CriWareInitializer>().Initialize();
		new GameObject("AudioManager").AddComponent<CriAudioManager>();
		StoryWorld.State();
		Frames(12);

		T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kSMS);
		Assert.Equal("SMS_Switch", T_408CFC35.GetCurrentHoverSound().ClipName);
		T_408CFC35.SetCurrentMenuSounds(T_408CFC35.eMenuSounds.kMenu);
		Assert.Equal("Select", T_408CFC35.GetCurrentSelectSound().ClipName);
		Assert.Equal("Ep2MenuMusic", T_408CFC35.GetCurrentMenuMusic().ClipName);

		MainMenu menu = MainMenuPage();
		menu.Setup();
		uint music = T_408CFC35.s_menuMusicTokenID;
		Assert.NotNull(T_408CFC35.s_menuMusicToken.GetVoice(music));
		Frames(1, 0.15f);
		Assert.Equal(0.5f, Assert.Single(Playing("Ep2MenuMusic")).volume, 2);

		menu.Setup();
		Assert.Equal(music, T_408CFC35.s_menuMusicTokenID);
		Assert.Single(Playing("Ep2MenuMusic"));
	}
}
