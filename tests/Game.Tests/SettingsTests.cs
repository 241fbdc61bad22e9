using System.Collections.Generic;
using System.IO;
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
		// Tests change the screen mode, frame cap, control scheme and language process-wide, so
		// each one is put back here for the next test.
		Screen.SetResolution(1920, 1080, true);
		Application.targetFrameRate = -1;
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;
		// Tests subscribe to this static event, and a handler left behind would keep counting into
		// a finished test's closure.
		UICamera.onSchemeChange = null;
		T_A7F32A9D.s_language = LanguageCode.EN;
		// Switching back to EN alone leaves the last loaded table in place, so the critical
		// localization is reloaded as well.
		T_A7F32A9D.LoadCriticalLocalization();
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
			// The recorded-default maps are private statics with no public clear. Clear is looked
			// up on the runtime type so this works whatever their generic arguments are.
			object defaults = typeof(T_4374D5FF).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// A default is recorded on a key's first value. Without this, defaults recorded by one
			// test would be what RestoreDefaults puts back in the next.
			defaults.GetType().GetMethod("Clear").Invoke(defaults, null);
		}
		// This static mirrors the subtitle size pref and would otherwise carry one test's size
		// into the next.
		T_2F0DA2D9.SubtitleSize = T_2F0DA2D9.eSubtitleSize.kNormal;
	}

	private static T_A6E913D1 Boot()
	{
		return BootGameMaster();
	}

	private static MenuOptionSelector Selector(string name, int count)
	{
		var options = new string[count];
		// Option texts are name0 to name(count-1), so count is the number of choices the selector
		// cycles through.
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
		T_4374D5FF.WriteString("name", "bob");
		Assert.Equal(0.5f, T_4374D5FF.ReadNumber("vol"));
		Assert.Equal("bob", T_4374D5FF.ReadString("name"));
		// A missing key returns the given default and does not add the key.
		Assert.Equal(2f, T_4374D5FF.ReadNumber("missing", 2f));
		string json = System.Text.Encoding.ASCII.GetString(T_4374D5FF.WriteToBuffer());
		Assert.Contains("\"vol\":0.5", json);
		Assert.Contains("\"name\":\"bob\"", json);
		Assert.True(T_4374D5FF.RemoveNumber("vol"));
		Assert.False(T_4374D5FF.HasNumberKey("vol"));
		T_4374D5FF.Save();
		// Save with no game master only logs. It must not throw, because tests run it before
		// booting.
		Assert.Contains("IdolPrefs can't save because gamemaster or savemanager is null", PlayerLoop.Log);

		// With no store at all, writes are dropped and reads return an empty string, each logging
		// the call that was refused.
		T_4374D5FF.m_currentPrefs = null;
		T_4374D5FF.WriteString("name", "ann");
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
		// RestoreDefaults is refused until the store reports it is initialised, even after boot
		// and a frame.
		Assert.Contains("Cannot call RestoreDefaults() on IdolPrefs if the IdolPrefs system has not yet initialized.", PlayerLoop.Log);

		// The flag is set directly so the restore below runs.
		T_4374D5FF.s_prefsInitialized = true;
		T_4374D5FF.WriteNumber("vol", 0.5f);
		Opt_GraphicsPrefs.Subtitles.SetSubtitleSize(2);
		Opt_GraphicsPrefs.Controls.SetVibration(0);
		Assert.True(gm.m_rumbleManager.Disable);
		// Removal reports false for the subtitle size key even after it was set, yet the restore
		// below still brings it back to 0.
		Assert.False(T_4374D5FF.RemoveNumber(Opt_GraphicsPrefs.Subtitles.c_subtitleSizeName));
		T_4374D5FF.RestoreDefaults();
		Assert.False(T_4374D5FF.HasNumberKey("vol"));
		// Subtitle size 0 corresponds to kNormal.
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
		// These keys are written straight into the store, bypassing the groups. Only
		// PrefsInitializedOnLoad pushes them into subtitles, rumble, frame cap and input.
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Subtitles.c_subtitleSizeName, 2);
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Controls.c_USE_VIBRATION, 0);
		// VSync option 2 means no vsync with a 30 fps cap, as the asserted frame rate shows.
		T_4374D5FF.WriteNumber(Opt_GraphicsPrefs.Video.c_VSYNC, 2);
		// Key bindings are stored as comma-separated KeyCode numbers. Here 113 is KeyCode.Q.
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
		// Written before Boot so that start-up finds them. Display mode 1 is windowed, as the
		// fullScreen check shows.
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
		// The low preset turns vsync off and leaves the frame rate uncapped (-1). The high preset
		// caps it at 60.
		Assert.Equal(0, Opt_GraphicsPrefs.Video.GetVSync());
		Assert.Equal(-1, Application.targetFrameRate);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kLow, Opt_GraphicsPrefs.Video.CheckQualityLevel());
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kLow, Opt_GraphicsPrefs.Video.GetQualityLevel());

		Opt_GraphicsPrefs.Video.SetQualityLevel(Opt_GraphicsPrefs.QualityLevels.kHigh);
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(GraphicsQualitySettings.QualitySetting.kHigh, GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kHigh, Opt_GraphicsPrefs.Video.CheckQualityLevel());

		Opt_GraphicsPrefs.Video.SetVSyncNow(2);
		// VSync option 2 sets vSyncCount to 0 and caps at 30 instead. The settings then no longer
		// match a preset, so the level reads as custom.
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kCustom, Opt_GraphicsPrefs.Video.CheckQualityLevel());

		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "1280x720");
		Assert.Equal(1280, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().width);
		// An unparsable resolution falls back to 640x480.
		T_4374D5FF.WriteString(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION, "bad");
		Assert.Equal(640, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().width);
		Assert.Equal(480, Opt_GraphicsPrefs.Video.GetIdolPrefResolution().height);
	}

	// SET-3 (per-light shadow resolution under the process-wide shadow quality)
	[Fact]
	public void LightsFollowTheShadowQualityUnlessSetToTheLowerResolution()
	{
		// The shadow quality is process-wide, so the finally block puts back kHigh for later
		// tests.
		GraphicsQualitySettings settings = GraphicsQualitySettings.s_imGraphicsSettings;
		var main = new GameObject("main");
		main.AddComponent<Light>();
		Place<T_5A67CFF9>(main);
		var side = new GameObject("side");
		side.AddComponent<Light>();
		// A light set to kLower takes the settings' lower shadow resolution whatever the global
		// quality is.
		Place<T_5A67CFF9>(side, l => l.m_shadowResolution = T_5A67CFF9.ShadowResolution.kLower);
		try
		{
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kHighest;
			// Lights pick up a quality change on their next update, hence the frame before each
			// check.
			Frames(1);
			Assert.Equal(UnityEngine.Rendering.LightShadowResolution.VeryHigh, main.GetComponent<Light>().shadowResolution);
			Assert.Equal(settings.m_lowerShadowQuality, side.GetComponent<Light>().shadowResolution);
			Assert.Equal(ShadowResolution.VeryHigh, QualitySettings.shadowResolution);
			settings.shadowQuality = GraphicsQualitySettings.QualitySetting.kLow;
			Frames(1);
			// Under kLow the main light gets Medium, and the main directional setting is Low.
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
		// A fresh store gives every volume 1.
		Assert.Equal(1f, page.m_musicVolumeSlider.value);
		page.m_musicVolumeSlider.value = 0.3f;
		page.MusicVolumeChanged();
		page.m_sfxVolumeSlider.value = 0.6f;
		page.SFXVolumeChanged();
		Assert.Equal(0.3f, Opt_GraphicsPrefs.Audio.GetMusicVolume());
		Assert.Equal(0.6f, Opt_GraphicsPrefs.Audio.GetSFXVolume());
		Assert.Equal(1f, Opt_GraphicsPrefs.Audio.GetMasterVolume());

		page.ResetToDefaultPressed();
		// The handler is called again after reset to store the slider's value.
		page.MusicVolumeChanged();
		Assert.Equal(1f, Opt_GraphicsPrefs.Audio.GetMusicVolume());
		Assert.True(page.Back());
		// Back reports true the first time and false once the page has already gone back.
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
		// The keybinding screen is kept inactive so that setting up the controls page does not run
		// it.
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
		// A sensitivity slider at 1 stores 3. The default after reset is 0.97.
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
		// Counts scheme-change raises. Back raises the event once to refresh the shown bindings.
		UICamera.onSchemeChange += () => schemeRefreshes++;
		rebinding.Setup();
		Assert.Equal("W", label.text);

		widget.OnClick();
		Assert.True(T_55D727DD.IsKeybinding());
		// One frame passes before the key press, so the frame of the click itself is not taken as
		// the new key.
		Frames(1);
		PlayerLoop.PressKey(KeyCode.Q);
		Frames(1);
		Assert.False(T_55D727DD.IsKeybinding());
		Assert.Equal("Q", label.text);
		// The new key is live at once, and Q is still down, so the input reads as held.
		Assert.Equal(eInputState.kHeld, gm.m_inputManager.GetInputState(eGameInput.kMovementYPositive));
		// The store still has W (119) until Back writes the changed bindings.
		Assert.Equal("119", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));

		rebinding.Back();
		Assert.Equal("113", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));
		Assert.False(screen.activeSelf);
		Assert.Equal(1, schemeRefreshes);
		Assert.Equal(new[] { KeyCode.Q }, Opt_GraphicsPrefs.KeyBindings.GetForward().m_key);

		gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive).m_key = new List<KeyCode> { KeyCode.UpArrow, KeyCode.W };
		Opt_GraphicsPrefs.KeyBindings.SetForward(gm.m_inputManager.GetKeyBinding(eGameInput.kMovementYPositive));
		// Several keys are stored in list order, UpArrow (273) then W (119).
		Assert.Equal("273,119", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_FORWARD));
		// Empty and non-numeric entries are skipped when reading, leaving A (97) and D (100).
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
		// Back is refused while a key is being captured, so the screen stays open.
		rebinding.Back();
		Assert.True(screen.activeSelf);
		Frames(1);
		// Mouse buttons are accepted as bindings.
		PlayerLoop.PressKey(KeyCode.Mouse1);
		Frames(1);
		Assert.Equal(new[] { KeyCode.Mouse1 }, gm.m_inputManager.GetKeyBinding(eGameInput.kJog).m_key);

		rebinding.ResetChangesPressed();
		Assert.Equal(new[] { KeyCode.LeftShift }, gm.m_inputManager.GetKeyBinding(eGameInput.kJog).m_key);
		Assert.Equal("LeftShift", widget.m_label.text);
		rebinding.Back();
		// Reset only restores the live bindings. Back stores them, here LeftShift as 304.
		Assert.Equal("304", T_4374D5FF.ReadString(Opt_GraphicsPrefs.KeyBindings.c_JOG));
	}

	private static T_9E2FDFCF Button(string name)
	{
		return Place<T_9E2FDFCF>(new GameObject(name), b => b.m_label = new GameObject("label").AddComponent<T_A243E23D>());
	}

	private static UILabel Label(string name)
	{
		return new GameObject(name).AddComponent<UILabel>();
	}

	// The display panel as the settings window holds it: brightness and screen-size sub-panels,
	// the advanced video options and a reset button.
	private static T_B690063F DisplayPanel()
	{
		var bar = Place<MenuButtonBar>(new GameObject("options"), b =>
		{
			b.m_buttons = new T_9E2FDFCF[0];
			b.m_table = new GameObject("table").AddComponent<UITable>();
		});
		var windowObject = new GameObject("SettingsWindow");
		// The window stays inactive, so its own start-up code does not run while it is only a
		// holder for the panel.
		windowObject.SetActive(false);
		var window = windowObject.AddComponent<T_CCEFA2EA>();
		window.m_options = bar;

		var panelObject = new GameObject("display");
		// The panel is built inactive and activated only once every reference is set, since
		// activation builds its button list from them.
		panelObject.SetActive(false);
		var panel = panelObject.AddComponent<T_B690063F>();
		panel.m_window = window;
		// An empty list that the panel fills on activation: brightness, screen size, quality first
		// and reset last.
		panel.m_buttons = Place<T_51AF6A60>(new GameObject("buttons"), b => b.m_buttons = new List<T_9E2FDFCF>());
		panel.m_brightnessButton = Button("brightness");
		panel.m_screenSizeButton = Button("screenSize");
		panel.m_resetToDefault = Button("reset");
		panel.m_enhancedFidelity = new GameObject("fidelity").AddComponent<T_12B4FFCA>();
		panel.m_advanced = Place<T_39A16206>(new GameObject("advanced"), a =>
		{
			a.m_quality = Selector("quality", 5);
			a.m_displayMode = Selector("displayMode", 2);
			a.m_frameCap = Selector("frameCap", 3);
			a.m_fxaa = Selector("fxaa", 5);
			a.m_textures = Selector("textures", 2);
			a.m_effects = Selector("effects", 4);
			a.m_shadows = Selector("shadows", 4);
			a.m_apply = Button("apply");
		});
		panel.m_brightness = Place<MainMenuBrightnessPage>(new GameObject("brightnessPage"), p =>
		{
			p.m_slider = Slider("brightnessSlider");
			p.m_directions = Label("directions");
			p.m_applyIconLabel = Label("applyIcon");
			p.m_applyTable = new GameObject("applyTable").AddComponent<UITable>();
			p.m_videoSettings = panel;
		});
		panel.m_screenSize = Place<ScreenSizeSettings>(new GameObject("screenSizePage"), p =>
		{
			p.m_scalingSlider = Slider("scale");
			p.m_directions = Label("directions");
			p.m_applyIconLabel = Label("icon");
			p.m_applyTable = new GameObject("table").AddComponent<UITable>();
			p.m_VideoSettings = panel;
		});
		panelObject.SetActive(true);
		return panel;
	}

	// SET-8, SET-10
	[Fact]
	public void BrightnessOpensOverAPlainBackgroundAndBackClosesTheSubPanelFirst()
	{
		Boot();
		Place<T_E7B3064D>(new GameObject("UIRoot"));
		var cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		var camera = cameraObject.AddComponent<Camera>();
		Place<MainMenuBackgroundColor>(cameraObject, b => b.enabled = false);
		// A camera effect that the brightness view must switch off and back on.
		var effect = cameraObject.AddComponent<UnityStandardAssets.ImageEffects.ImageEffectBase>();
		T_B690063F panel = DisplayPanel();
		Assert.Equal(new[] { panel.m_brightnessButton, panel.m_screenSizeButton, panel.m_advanced.m_quality }, panel.m_buttons.m_buttons.GetRange(0, 3));
		Assert.Same(panel.m_resetToDefault, panel.m_buttons.m_buttons[panel.m_buttons.m_buttons.Count - 1]);
		Assert.False(panel.m_enhancedFidelity.gameObject.activeSelf);
		panel.Setup();

		panel.BrightnessPressed();
		Assert.True(panel.m_brightness.gameObject.activeSelf);
		Assert.False(panel.m_buttons.gameObject.activeSelf);
		Assert.False(panel.m_window.m_options.gameObject.activeSelf);
		// The brightness view clears to a solid colour, culls every layer and disables effects and
		// the 3D UI camera, so only the test pattern shows.
		Assert.Equal(CameraClearFlags.SolidColor, camera.clearFlags);
		Assert.Equal(0, camera.cullingMask);
		Assert.False(effect.enabled);
		Assert.False(T_7240AD8F.s_uiCamera3D.enabled);
		// Brightness maps as 0.5 + 1.5 × slider. The default 1 sits at 1/3, and 0.7 gives 0.5 +
		// 1.05 = 1.55.
		Assert.Equal(1f / 3f, panel.m_brightness.m_slider.value, 3);
		panel.m_brightness.m_slider.value = 0.7f;
		panel.m_brightness.OnSliderChange();
		Assert.Equal(1.55f, Opt_GraphicsPrefs.Universal.GetBrightness(), 3);

		// The first Back only closes the sub-panel and restores the camera, returning false. The
		// second closes the panel.
		Assert.False(panel.Back());
		Assert.False(panel.m_brightness.gameObject.activeSelf);
		Assert.True(panel.m_buttons.gameObject.activeSelf);
		Assert.True(panel.m_window.m_options.gameObject.activeSelf);
		Assert.Equal(CameraClearFlags.Skybox, camera.clearFlags);
		Assert.Equal(-1, camera.cullingMask);
		Assert.True(effect.enabled);
		Assert.True(T_7240AD8F.s_uiCamera3D.enabled);
		Assert.True(panel.Back());
		Assert.False(panel.gameObject.activeSelf);
	}

	// SET-10: advanced video changes apply at once; back puts the saved ones back before the
	// panel can close, and reset goes back to the first-run settings.
	[Fact]
	public void AdvancedVideoChangesAreUndoneByBackAndKeptByApply()
	{
		Boot();
		Opt_GraphicsPrefs.Video.SetQualityLevel(Opt_GraphicsPrefs.QualityLevels.kHigh);
		T_B690063F panel = DisplayPanel();
		panel.Setup();
		T_39A16206 advanced = panel.m_advanced;
		Assert.Equal((int)Opt_GraphicsPrefs.QualityLevels.kHigh, advanced.m_quality.CurrentOption);

		// Frame cap option 2 is 30 fps, option 1 is 60 and option 0 is uncapped. Any single change
		// marks the preset as custom.
		advanced.m_frameCap.SetCurrentOption(2);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(advanced.m_hasChanges);
		Assert.Equal((int)Opt_GraphicsPrefs.QualityLevels.kCustom, advanced.m_quality.CurrentOption);
		// Back with unapplied changes restores the saved values and keeps the panel open.
		Assert.False(panel.Back());
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(1, advanced.m_frameCap.CurrentOption);
		Assert.Equal((int)Opt_GraphicsPrefs.QualityLevels.kHigh, advanced.m_quality.CurrentOption);
		Assert.True(panel.gameObject.activeSelf);

		panel.Setup();
		advanced.m_quality.SetCurrentOption((int)Opt_GraphicsPrefs.QualityLevels.kLow);
		Assert.Equal((int)GraphicsQualitySettings.OnOffQualitySetting.kOff, advanced.m_fxaa.CurrentOption);
		Assert.Equal(0, advanced.m_frameCap.CurrentOption);
		// Apply keeps the changes and clears the flag, so the next Back closes the panel.
		advanced.ApplyPressed();
		Assert.False(advanced.m_hasChanges);
		Assert.True(panel.Back());
		Assert.Equal(Opt_GraphicsPrefs.QualityLevels.kLow, Opt_GraphicsPrefs.Video.GetQualityLevel());

		// Reactivated because the Back above closed it.
		panel.gameObject.SetActive(true);
		panel.m_brightness.m_slider.value = 1f;
		panel.m_brightness.OnSliderChange();
		// Reset takes effect over a frame, restoring brightness, scale and the quality the current
		// settings match.
		panel.ResetToDefaultPressed();
		Frames(1);
		Assert.Equal(1f, Opt_GraphicsPrefs.Universal.GetBrightness(), 3);
		Assert.Equal(1f, Opt_GraphicsPrefs.Game.GetScale(), 3);
		Assert.Equal((int)Opt_GraphicsPrefs.Video.CheckQualityLevel(), advanced.m_quality.CurrentOption);
		Assert.False(advanced.m_hasChanges);
	}

	private static SliderButton SliderOption(string name)
	{
		return Place<SliderButton>(new GameObject(name), s =>
		{
			s.m_slider = Slider(name + "Slider");
			s.m_label = new GameObject("label").AddComponent<T_A243E23D>();
		});
	}

	private static SubtitleSettings LanguagePage()
	{
		return Place<SubtitleSettings>(new GameObject("language"), p =>
		{
			p.m_languageSetting = Selector("language", 1);
			p.m_subtitleToggle = Selector("subtitles", 2);
			p.m_subtitleSize = Selector("size", 3);
			p.m_overlayToggle = Selector("overlay", 2);
		});
	}

	// SET-7: the language list comes from the localization sheet's columns (content the repo does
	// not hold; the test writes a small one).
	[Fact]
	public void LanguagePageSwitchesLanguageAndSubtitleSettings()
	{
		string folder = Path.Combine(Application.streamingAssetsPath, "Localization");
		Directory.CreateDirectory(folder);
		// Tab-separated sheet: the first row's columns after KEY become the language list, in
		// order.
		File.WriteAllLines(Path.Combine(folder, "global.txt"), new[] { "KEY\tEN\tFR", "GLOBAL_HELLO\tHello\tBonjour" });
		Boot();
		Place<T_E7B3064D>(new GameObject("UIRoot"));
		SubtitleSettings page = LanguagePage();
		page.Setup();
		Assert.Equal(new[] { "EN", "FR" }, page.m_languageSetting.m_optionText);
		Assert.Equal(0, page.m_languageSetting.CurrentOption);

		// Picking a language reloads the localization at once.
		page.m_languageSetting.SetCurrentOption(1);
		Assert.Equal(LanguageCode.FR, T_A7F32A9D.s_language);
		Assert.Equal("Bonjour", T_A7F32A9D.Get("GLOBAL_HELLO"));

		page.m_subtitleSize.SetCurrentOption(2);
		page.m_overlayToggle.SetCurrentOption(1);
		page.m_subtitleToggle.SetCurrentOption(0);
		Assert.Equal(2, Opt_GraphicsPrefs.Subtitles.GetSubtitleSize());
		Assert.Equal(T_2F0DA2D9.eSubtitleSize.kHellaLarge, T_2F0DA2D9.SubtitleSize);
		Assert.True(T_2F0DA2D9.ShowSubtitleOverlay);
		Assert.False(T_2F0DA2D9.ShowSubtitles);

		page.ResetToDefaults();
		// The defaults are size 0, subtitles on and overlay off.
		Assert.Equal(0, Opt_GraphicsPrefs.Subtitles.GetSubtitleSize());
		Assert.Equal(1, Opt_GraphicsPrefs.Subtitles.GetSubtitlesToggled());
		Assert.Equal(0, Opt_GraphicsPrefs.Subtitles.GetSubtitleOverlayToggled());
		Assert.Equal(1, page.m_subtitleToggle.CurrentOption);
		Assert.True(T_2F0DA2D9.ShowSubtitles);
	}

	// SET-11
	[Fact]
	public void SettingsHubShowsOneSubPanelAtATimeAndBackReturnsToTheList()
	{
		Boot();
		Place<T_E7B3064D>(new GameObject("UIRoot"));
		var cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		T_B690063F display = DisplayPanel();
		var optionButtons = new T_9E2FDFCF[6];
		for (int i = 0; i < 6; i++) optionButtons[i] = Button("option" + i);
		var keys = new GameObject("keys");
		keys.SetActive(false);
		var windowObject = new GameObject("SettingsWindow");
		windowObject.SetActive(false);
		T_CCEFA2EA hub = windowObject.AddComponent<T_CCEFA2EA>();
		hub.m_buttons = Place<T_51AF6A60>(new GameObject("hubButtons"), b => b.m_buttons = new List<T_9E2FDFCF>());
		hub.m_saveButton = Button("saves");
		hub.m_helpButton = Button("help");
		hub.m_tobiiButton = Button("tobii");
		hub.m_accountSwitchButton = Button("account");
		hub.m_options = Place<MenuButtonBar>(new GameObject("hubOptions"), b => { b.m_buttons = optionButtons; b.m_table = new GameObject("table").AddComponent<UITable>(); });
		hub.m_videoSettings = display;
		display.m_window = hub;
		hub.m_audioSettings = Place<MainMenuAudio>(new GameObject("audio"), p =>
		{
			p.m_masterVolumeSlider = Slider("master");
			p.m_musicVolumeSlider = Slider("music");
			p.m_voicesVolumeSlider = Slider("voices");
			p.m_sfxVolumeSlider = Slider("sfx");
		});
		hub.m_languageSettings = LanguagePage();
		hub.m_controlsSettings = Place<ControlSettingsMenu>(new GameObject("controls"), p =>
		{
			p.m_Vibration = Selector("vibration", 2);
			p.m_InvertX = Selector("invertX", 2);
			p.m_InvertY = Selector("invertY", 2);
			p.m_Sensitivity = SliderOption("sensitivity");
			p.m_buttons = Place<T_51AF6A60>(new GameObject("controlButtons"), b => b.m_buttons = new List<T_9E2FDFCF>());
			p.m_keybindings = keys.AddComponent<T_7D601BE>();
		});
		hub.m_tobiiSettings = Place<EyetrackingSettings>(new GameObject("tobii"), p =>
		{
			p.m_buttons = Place<T_51AF6A60>(new GameObject("tobiiButtons"), b => b.m_buttons = new List<T_9E2FDFCF>());
			p.m_EyetrackingEnabled = Selector("enabled", 2);
			p.m_EViewEnabled = Selector("eview", 2);
			p.m_WorldInteractionEnabled = Selector("world", 2);
			p.m_JournalInteractionEnabled = Selector("journal", 2);
			p.m_EViewGazeSensitivity = SliderOption("gaze");
			p.m_EViewHeadSensitivity = SliderOption("head");
		});
		hub.m_saveSelection = Place<RST_MainMenuSavesMenu>(new GameObject("savesMenu"), p =>
		{
			p.m_saves = new T_B64094DE[0];
			p.m_savesMenu = Place<T_51AF6A60>(new GameObject("saveButtons"), b => b.m_buttons = new List<T_9E2FDFCF>());
			p.m_window = hub;
		});
		windowObject.SetActive(true);
		// The help button is hidden when the window activates.
		Assert.False(hub.m_helpButton.gameObject.activeSelf);
		hub.ResetWindow();
		hub.ShowBaseMenu();
		hub.AcceptingInput = true;

		hub.AudioPressed();
		Assert.True(hub.m_audioSettings.gameObject.activeSelf);
		Assert.False(hub.m_buttons.gameObject.activeSelf);
		hub.m_audioSettings.m_musicVolumeSlider.value = 0.4f;
		hub.m_audioSettings.MusicVolumeChanged();
		hub.Back();
		Assert.False(hub.m_audioSettings.gameObject.activeSelf);
		Assert.True(hub.m_buttons.gameObject.activeSelf);
		Assert.Equal(0.4f, Opt_GraphicsPrefs.Audio.GetMusicVolume());

		hub.SavesPressed();
		Assert.True(hub.m_saveSelection.gameObject.activeSelf);
		// The saves view shows the select and delete option buttons. Resetting the window hides
		// them again.
		Assert.True(optionButtons[(int)T_CCEFA2EA.eSettingsOptions.kSelect].gameObject.activeSelf);
		Assert.True(optionButtons[(int)T_CCEFA2EA.eSettingsOptions.kDelete].gameObject.activeSelf);
		hub.ResetWindow();
		hub.ShowBaseMenu();
		Assert.False(hub.m_saveSelection.gameObject.activeSelf);
		Assert.False(optionButtons[(int)T_CCEFA2EA.eSettingsOptions.kDelete].gameObject.activeSelf);

		hub.TobiiEyetrackingPressed();
		Assert.True(hub.m_tobiiSettings.gameObject.activeSelf);
		hub.Back();
		Assert.False(hub.m_tobiiSettings.gameObject.activeSelf);

		hub.VideoPressed();
		display.BrightnessPressed();
		// Back from inside video first closes the brightness sub-panel and leaves the video panel
		// open.
		hub.Back();
		Assert.True(display.gameObject.activeSelf);
		Assert.False(hub.m_buttons.gameObject.activeSelf);
		hub.Back();
		Assert.False(display.gameObject.activeSelf);
		Assert.True(hub.m_buttons.gameObject.activeSelf);

		// While the hub is not accepting input, Back is ignored and the open page stays.
		hub.AcceptingInput = false;
		hub.ControlsPressed();
		hub.Back();
		Assert.True(hub.m_controlsSettings.gameObject.activeSelf);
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
		// Scale maps as 0.6 + 0.4 × slider, so 0.5 gives 0.8 and the default 1 is at the slider's
		// end.
		Assert.Equal(0.8f, Opt_GraphicsPrefs.Game.GetScale(), 3);
		page.ResetToDefault();
		Assert.Equal(1f, Opt_GraphicsPrefs.Game.GetScale(), 3);
	}
}
