using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
	public SettingsTests()
	{
		ResetPrefs();
	}

	public override void Dispose()
	{
		base.Dispose();
		ResetPrefs();
		Screen.SetResolution(1920, 1080, true);
		Application.targetFrameRate = -1;
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;
		UICamera.onSchemeChange = null;
	}

	// The prefs store keeps its values, recorded defaults and listeners in statics: each test
	// starts from an empty store, as a fresh process would.
	private static void ResetPrefs()
	{
		T_4374D5FF.m_currentPrefs = new T_4374D5FF();
		T_4374D5FF.onPrefsInitialized = null;
		T_4374D5FF.s_prefsInitialized = false;
		foreach (string name in new[] { "m_defaultFloatValues", "m_defaultStringValues" })
		{
			object defaults = typeof(T_4374D5FF).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			defaults.GetType().GetMethod("Clear").Invoke(defaults, null);
		}
		T_2F0DA2D9.SubtitleSize = T_2F0DA2D9.eSubtitleSize.kNormal;
	}

	private static T_A6E913D1 Boot()
	{
		var gm = Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
		Debug.logger.logEnabled = true;
		return gm;
	}

	private static MenuOptionSelector Selector(string name, int count)
	{
		var options = new string[count];
		for (int i = 0; i < count; i++) options[i] = name + i;
		return Place<MenuOptionSelector>(new GameObject(name), s =>
		{
			s.m_leftArrow = new GameObject("left").AddComponent<UISprite>();
			s.m_rightArrow = new GameObject("right").AddComponent<UISprite>();
			s.m_label = new GameObject("label").AddComponent<T_A243E23D>();
			s.m_optionText = options;
			s.m_optionTextKeys = new string[0];
		});
	}

	private static UISlider Slider(string name)
	{
		return new GameObject(name).AddComponent<UISlider>();
	}

	// SET-1
	[Fact]
	public void PrefsStoreKeepsNumbersAndStringsAndWritesThemAsJson()
	{
		T_4374D5FF.WriteNumber("vol", 0.5f);
		T_4374D5FF.WriteString("name", "max");
		Assert.Equal(0.5f, T_4374D5FF.ReadNumber("vol"));
		Assert.Equal("max", T_4374D5FF.ReadString("name"));
		Assert.Equal(2f, T_4374D5FF.ReadNumber("missing", 2f));
		string json = System.Text.Encoding.ASCII.GetString(T_4374D5FF.WriteToBuffer());
		Assert.Contains("\"vol\":0.5", json);
		Assert.Contains("\"name\":\"max\"", json);
		Assert.True(T_4374D5FF.RemoveNumber("vol"));
		Assert.False(T_4374D5FF.HasNumberKey("vol"));

		T_4374D5FF.m_currentPrefs = null;
		T_4374D5FF.WriteString("name", "chloe");
		Assert.Equal("", T_4374D5FF.ReadString("name"));
		Assert.Contains("IdolPrefs.WriteString: Cannot write string, prefs have not been initialized", PlayerLoop.Log);
		Assert.Contains("IdolPrefs.ReadString: Cannot read string, prefs have not been initialized", PlayerLoop.Log);
	}

	// SET-1, SET-2: the groups set from prefs at start record each key's first value as its
	// default; RestoreDefaults puts those back, drops every other key and reloads the groups.
	[Fact]
	public void DefaultsRecordedAtStartAreWhatRestoreDefaultsPutsBack()
	{
		T_A6E913D1 gm = Boot();
		Frames(1);
		T_4374D5FF.RestoreDefaults();
		Assert.Contains("Cannot call RestoreDefaults() on IdolPrefs if the IdolPrefs system has not yet initialized.", PlayerLoop.Log);

		T_4374D5FF.s_prefsInitialized = true;
		T_4374D5FF.WriteNumber("vol", 0.5f);
		Opt_GraphicsPrefs.Subtitles.SetSubtitleSize(2);
		Opt_GraphicsPrefs.Controls.SetVibration(0);
		Assert.True(gm.m_rumbleManager.Disable);
		Assert.False(T_4374D5FF.RemoveNumber(Opt_GraphicsPrefs.Subtitles.c_subtitleSizeName));
		T_4374D5FF.RestoreDefaults();
		Assert.False(T_4374D5FF.HasNumberKey("vol"));
		Assert.Equal(0, Opt_GraphicsPrefs.Subtitles.GetSubtitleSize());
		Assert.Equal(T_2F0DA2D9.eSubtitleSize.kNormal, T_2F0DA2D9.SubtitleSize);
		Assert.False(gm.m_rumbleManager.Disable);
	}

	// SET-2
	[Fact]
	public void PrefsInitialisedReloadsEverySettingsGroup()
	{
		T_A6E913D1 gm = Boot();
		Frames(1);
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Subtitles.c_subtitleSizeName, 2);
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Controls.c_USE_VIBRATION, 0);
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Video.c_VSYNC, 2);
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD, "113");
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "1600x900");
		T_4374D5FF.PrefsInitializedOnLoad();
		Assert.True(T_4374D5FF.s_prefsInitialized);
		Assert.Equal(T_2F0DA2D9.eSubtitleSize.kHellaLarge, T_2F0DA2D9.SubtitleSize);
		Assert.True(gm.m_rumbleManager.Disable);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(new[] { KeyCode.Q }, gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive).m_key);
		// The stored resolution is a platform setting, applied only when the settings system
		// itself reloads at start.
		Assert.Equal(1920, Screen.width);
	}

	// SET-2 (platform part): a resolution and display mode stored by the video settings are put
	// back on the screen when the game starts.
	[Fact]
	public void StartAppliesTheStoredResolutionAndDisplayMode()
	{
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "1600x900");
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Video.c_DISPLAY_MODE, 1);
		Boot();
		Frames(1);
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.False(Screen.fullScreen);
	}

	// SET-3
	[Fact]
	public void VideoPresetsWriteTheirSubSettingsAndTheFrameCap()
	{
		Boot();
		Opt_GraphicsPrefs.Video.SetQualityLevel(Opt_GraphicsPrefs.QualityLevels.kLow);
		Assert.Equal((int)GraphicsQualitySettings.OnOffQualitySetting.kOff, Opt_GraphicsPrefs.Video.GetFXAA());
		Assert.Equal(0, Opt_GraphicsPrefs.Video.GetVSync());
		Assert.Equal(-1, Application.targetFrameRate);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kLow, Opt_GraphicsPrefs.Video.CheckQualityLevel());
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kLow, Opt_GraphicsPrefs.Video.GetQualityLevel());

		Opt_GraphicsPrefs.Video.SetQualityLevel(Opt_GraphicsPrefs.QualityLevels.kHigh);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(GraphicsQualitySettings.QualitySetting.kHigh, GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kHigh, Opt_GraphicsPrefs.Video.CheckQualityLevel());

		Opt_GraphicsPrefs.Video.SetVSyncNow(2);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kCustom, Opt_GraphicsPrefs.Video.CheckQualityLevel());

		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "1280x720");
		Assert.Equal(1280, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().width);
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "bad");
		Assert.Equal(640, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().width);
		Assert.Equal(480, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().height);
	}

	// SET-3 (per-light shadow resolution under the process-wide shadow quality)
	[Fact]
	public void LightsFollowTheShadowQualityUnlessSetToTheLowerResolution()
	{
		GraphicsQualitySettings settings = GraphicsQualitySettings.s_imGraphicsSettings;
		var main = new GameObject("main");
		main.AddComponent<Light>();
		Place<T_5A67CFF9>(main);
		var side = new GameObject("side");
		side.AddComponent<Light>();
		Place<T_5A67CFF9>(side, l => l.m_shadowResolution = T_5A67CFF9.ShadowResolution.kLower);
		try
		{
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kHighest;
			Frames(1);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.VeryHigh, main.GetComponent<Light>().shadowResolution);
			Assert.Equal(settings.m_lowerShadowQuality, side.GetComponent<Light>().shadowResolution);
			Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kLow;
			Frames(1);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.Medium, main.GetComponent<Light>().shadowResolution);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.Low, settings.m_mainDirectionalshadowQuality);
		}
		finally
		{
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kHigh;
		}
	}

	// SET-4
	[Fact]
	public void AudioPageStoresEachVolumeFromItsSlider()
	{
		var page = Place<MainMenuAudio>(new GameObject("audio"), p =>
		{
			p.m_masterVolumeSlider = Slider("master");
			p.m_musicVolumeSlider = Slider("music");
			p.m_voicesVolumeSlider = Slider("voices");
			p.m_sfxVolumeSlider = Slider("sfx");
		});
		page.Setup();
		Assert.Equal(1f, page.m_musicVolumeSlider.value);
		page.m_musicVolumeSlider.value = 0.3f;
		page.MusicVolumeChanged();
		page.m_sfxVolumeSlider.value = 0.6f;
		page.SFXVolumeChanged();
		Assert.Equal(0.3f, Opt_GraphicsPrefs.Audio.GetMusicVolume());
		Assert.Equal(0.6f, Opt_GraphicsPrefs.Audio.GetSFXVolume());
		Assert.Equal(1f, Opt_GraphicsPrefs.Audio.GetMasterVolume());

		page.ResetToDefaultPressed();
		page.MusicVolumeChanged();
		Assert.Equal(1f, Opt_GraphicsPrefs.Audio.GetMusicVolume());
		Assert.True(page.Back());
		Assert.False(page.Back());
	}

	// SET-5
	[Fact]
	public void ControlsPageWritesInversionSensitivityAndVibration()
	{
		T_A6E913D1 gm = Boot();
		var sensitivity = Place<SliderButton>(new GameObject("sensitivity"), s =>
		{
			s.m_slider = Slider("slider");
			s.m_label = new GameObject("label").AddComponent<T_A243E23D>();
		});
		var keys = new GameObject("keys");
		keys.SetActive(false);
		var page = Place<ControlSettingsMenu>(new GameObject("controls"), p =>
		{
			p.m_Vibration = Selector("vibration", 2);
			p.m_InvertX = Selector("invertX", 2);
			p.m_InvertY = Selector("invertY", 2);
			p.m_Sensitivity = sensitivity;
			p.m_buttons = new GameObject("buttons").AddComponent<T_51AF6A60>();
			p.m_keybindings = keys.AddComponent<T_7D601BE>();
		});
		page.Setup();
		page.m_InvertY.SetCurrentOption(1);
		Assert.Equal(1, Opt_GraphicsPrefs.Controls.GetInvertY());
		page.m_Vibration.SetCurrentOption(0);
		Assert.Equal(0, Opt_GraphicsPrefs.Controls.GetVibration());
		Assert.True(gm.m_rumbleManager.Disable);
		sensitivity.SetValue(1f);
		Assert.Equal(3f, Opt_GraphicsPrefs.Controls.GetLookSensitivity(), 3);

		page.ResetToDefault();
		Assert.Equal(0, Opt_GraphicsPrefs.Controls.GetInvertY());
		Assert.False(gm.m_rumbleManager.Disable);
		Assert.Equal(0.97f, Opt_GraphicsPrefs.Controls.GetLookSensitivity(), 3);
		Assert.True(page.Back());
	}

	// SET-6
	[Fact]
	public void RebindingAKeyAppliesItAndBackStoresItAsText()
	{
		T_A6E913D1 gm = Boot();
		var screen = new GameObject("keybindings");
		var buttons = new GameObject("buttons").AddComponent<T_51AF6A60>();
		var forward = new GameObject("forward");
		forward.transform.SetParent(screen.transform);
		var label = forward.AddComponent<UILabel>();
		var widget = Place<T_55D727DD>(forward, w => { w.m_input = eGameInput.kMovementYPositive; w.m_label = label; });
		var rebinding = Place<T_7D601BE>(screen, s => s.m_buttons = buttons);
		int schemeRefreshes = 0;
		UICamera.onSchemeChange += () => schemeRefreshes++;
		rebinding.Setup();
		Assert.Equal("W", label.text);

		widget.OnClick();
		Assert.True(T_55D727DD.IsKeybinding());
		Frames(1);
		PlayerLoop.PressKey(KeyCode.Q);
		Frames(1);
		Assert.False(T_55D727DD.IsKeybinding());
		Assert.Equal("Q", label.text);
		Assert.Equal(eInputState.kHeld, gm.m_inputManager.GetInputState(eGameInput.kMovementYPositive));
		Assert.Equal("119", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));

		rebinding.Back();
		Assert.Equal("113", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));
		Assert.False(screen.activeSelf);
		Assert.Equal(1, schemeRefreshes);
		Assert.Equal(new[] { KeyCode.Q }, Opt_GraphicsPrefs.KeyBindings.GetForward().m_key);

		gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive).m_key = new List<KeyCode> { KeyCode.UpArrow, KeyCode.W };
		Opt_GraphicsPrefs.KeyBindings.SetForward(gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive));
		Assert.Equal("273,119", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD, "97,,x,100");
		Assert.Equal(new[] { KeyCode.A, KeyCode.D }, Opt_GraphicsPrefs.KeyBindings.GetForward().m_key);
	}

	// SET-6: back is refused while a key is being captured, and reset puts the defaults back.
	[Fact]
	public void RebindingScreenWaitsForTheKeyAndResetsToDefaults()
	{
		T_A6E913D1 gm = Boot();
		var screen = new GameObject("keybindings");
		var jog = new GameObject("jog");
		jog.transform.SetParent(screen.transform);
		var widget = Place<T_55D727DD>(jog, w => { w.m_input = eGameInput.kJog; w.m_label = jog.AddComponent<UILabel>(); });
		var rebinding = Place<T_7D601BE>(screen, s => s.m_buttons = new GameObject("buttons").AddComponent<T_51AF6A60>());
		UICamera.onSchemeChange += () => { };
		widget.OnClick();
		rebinding.Back();
		Assert.True(screen.activeSelf);
		Frames(1);
		PlayerLoop.PressKey(KeyCode.Mouse1);
		Frames(1);
		Assert.Equal(new[] { KeyCode.Mouse1 }, gm.m_inputManager.GetKeyBinding(eGameInput.kJog).m_key);

		rebinding.ResetChangesPressed();
		Assert.Equal(new[] { KeyCode.LeftShift }, gm.m_inputManager.GetKeyBinding(eGameInput.kJog).m_key);
		Assert.Equal("LeftShift", widget.m_label.text);
		rebinding.Back();
		Assert.Equal("304", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_JOG));
	}

	// SET-9
	[Fact]
	public void ScreenSizeSliderSetsTheScale()
	{
		Boot();
		var page = Place<ScreenSizeSettings>(new GameObject("screenSize"), p =>
		{
			p.m_scalingSlider = Slider("scale");
			p.m_directions = new GameObject("directions").AddComponent<UILabel>();
			p.m_applyIconLabel = new GameObject("icon").AddComponent<UILabel>();
			p.m_applyTable = new GameObject("table").AddComponent<UITable>();
		});
		page.SetUp();
		Assert.Equal(1f, page.m_scalingSlider.value);
		page.m_scalingSlider.value = 0.5f;
		page.ScaleToSliderPosition();
		Assert.Equal(0.8f, Opt_GraphicsPrefs.Game.GetScale(), 3);
		page.ResetToDefault();
		Assert.Equal(1f, Opt_GraphicsPrefs.Game.GetScale(), 3);
	}
}
