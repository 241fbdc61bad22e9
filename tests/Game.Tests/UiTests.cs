/*
 * Exercises the game's UI layer in process. UiWorld builds the GameMaster and then windows,
 * buttons, menus, prompt bars, tween groups and the modal popup as plain GameObjects. The UiTests
 * facts drive them by stepping frames and pressing simulated keys through EngineTest. They then
 * assert on the window stack, on which window takes input, on label text and on the game mode.
 * Each fact runs FreshProcess before and after itself, so static handlers, the bundle manager and
 * language callbacks left by other facts are not seen. Most facts build every window they need
 * before stepping any frame, and only then look windows up by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static EngineTest;
using static UiWorld;

// What the UI and journal tests share: the booted GameMaster and windows and widgets built in code
// as the UI bundles would hold them.
internal static class UiWorld
{
	// The GameMaster as the boot scene carries it; with the three UI bundles the UI layer loads
	// present (empty folders: windows are created in code and register themselves by name).
	public static T_A6E913D1 Boot(bool withUiBundles = true)
	{
		// With false, no bundle folders are written, and WithoutItsBundlesTheUiLayerNeverStarts
		// expects the load to fail on the uiatlases archive.
		if (withUiBundles)
		{
			// Each name becomes a folder named <bundle>.bytes under StreamingAssets/Bundles/UI.
			// The folder holds one text file containing the bundle's own name, so it is never
			// empty.
			foreach (string bundle in new[] { "uiatlases", "splashui", "otherui" })
			{
				// dir is used as a directory path even though it ends in .bytes: CreateDirectory
				// makes a folder with that name, and the text file goes inside it.
				string dir = Path.Combine(Application.streamingAssetsPath, "Bundles", "UI", bundle + ".bytes");
				Directory.CreateDirectory(dir);
				File.WriteAllText(Path.Combine(dir, "empty.txt"), bundle);
			}
		}
		// The setup lambda sets the standalone build target on the new GameMaster component before
		// it is handed back.
		return Place<T_A6E913D1>(new GameObject("GameMaster"), g => g.m_buildTarget = T_A6E913D1.eBuildTarget.kStandaloneGame);
	}

	// A window as a UI bundle would instantiate it: its own GameObject with a panel.
	public static T Window<T>(string name, Action<T> setup = null) where T : T_D25B278
	{
		// The "(Clone)" suffix matches what Unity appends to an instantiated prefab. The facts
		// still open and look up windows by the bare name, e.g. "PauseWindow" for the GameObject
		// "PauseWindow(Clone)".
		var go = new GameObject(name + "(Clone)");
		// The panel sits on the window's own GameObject; the stack fact reads its depth through
		// m_panel.
		go.AddComponent<UIPanel>();
		return Place(go, setup);
	}

	/// <summary>
	/// Creates a named child of parent and adds a T to it. Passing false to SetParent keeps the new
	/// object's local position, rotation and scale as they are, instead of keeping its world pose.
	/// </summary>
	public static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	public static T_A243E23D Label(Component parent, string name)
	{
		return Child<T_A243E23D>(parent, name);
	}

	/// <summary>
	/// Every button gets its own "label" child as m_label. A chosen callback, when given, is
	/// wrapped in an EventDelegate and appended to m_onChosen; with null the list is left as the
	/// button starts with it.
	/// </summary>
	public static T_9E2FDFCF Button(Component parent, string name, Action chosen = null)
	{
		var button = Child<T_9E2FDFCF>(parent, name);
		button.m_label = Label(button, "label");
		if (chosen != null)
		{
			button.m_onChosen.Add(new EventDelegate(() => chosen()));
		}
		return button;
	}

	// A list of buttons as menus hold them.
	public static T_51AF6A60 Menu(Component parent, int count, Action<int> chosen = null)
	{
		// The buttons become children of a "menu" object under parent, named button0, button1 and
		// so on, and that same object carries the menu component.
		var go = new GameObject("menu");
		go.transform.SetParent(parent.transform, false);
		var buttons = new List<T_9E2FDFCF>();
		for (int i = 0; i < count; i++)
		{
			// index copies i for each pass so every closure reports its own button. With count 3,
			// choosing the third button calls chosen(2), which the menu fact checks.
			int index = i;
			// With no chosen callback, null is passed on, so Button adds no delegate.
			buttons.Add(Button(go.transform, "button" + i, chosen == null ? null : (Action)(() => chosen(index))));
		}
		// The menu's m_buttons is the list filled above, in index order, so a button's position in
		// it is the index that chosen receives.
		return Place<T_51AF6A60>(go, m => m.m_buttons = buttons);
	}

	// A row of prompts (previous, next, select, back...) as windows show them.
	public static MenuButtonBar Bar(Component parent, int count)
	{
		// The prompts hang under an "options" object that carries the UITable. The bar gets that
		// table and the prompt buttons prompt0 to prompt(count-1), none of which has a chosen
		// callback.
		var go = new GameObject("options");
		go.transform.SetParent(parent.transform, false);
		var table = go.AddComponent<UITable>();
		var buttons = Enumerable.Range(0, count).Select(i => Button(go.transform, "prompt" + i)).ToArray();
		return Place<MenuButtonBar>(go, b => { b.m_table = table; b.m_buttons = buttons; });
	}

	/// <summary>
	/// Builds a group holding one tween: a sprite whose TweenAlpha runs alpha from 0 to 1 over
	/// duration. The tween is added disabled, so it does not play by itself.
	/// </summary>
	public static T_4609CBAE TweenGroup(Component parent, string name, float duration)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		// The sprite gives TweenAlpha a widget whose alpha it can drive.
		go.AddComponent<UISprite>();
		var tween = go.AddComponent<TweenAlpha>();
		tween.from = 0f;
		tween.to = 1f;
		tween.duration = duration;
		tween.enabled = false;
		var group = go.AddComponent<T_4609CBAE>();
		group.m_tweens = new UITweener[] { tween };
		return group;
	}

	/// <summary>
	/// The window is named ModalPopup. Without a window of that name,
	/// WithoutThePopupWindowAPopupIsOnlyLogged expects only a "no ModalPopup window" log line.
	/// </summary>
	public static T_B64E1BAE Popup()
	{
		return Window<T_B64E1BAE>("ModalPopup", p =>
		{
			p.m_title = Label(p, "title");
			p.m_message = Label(p, "message");
			p.m_yesLabel = Label(p, "yes");
			p.m_noLabel = Label(p, "no");
		});
	}

	// The UI-loaded handlers, the UI bundle manager and the language callbacks live for the one
	// run of a process; a fresh run starts without those of earlier tests' objects.
	public static void FreshProcess()
	{
		// The two public statics are nulled directly.
		T_E7B3064D.s_uiSceneLoaded = null;
		T_1A8A2194.s_bundleManager = null;
		// The two language callback fields are private statics, so they are cleared through
		// reflection. If either field is renamed, GetField returns null and SetValue throws a
		// NullReferenceException.
		foreach (string callbacks in new[] { "s_languageChanged", "s_postLanguageChanged" })
		{
			typeof(T_A7F32A9D).GetField(callbacks, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		}
	}

	/// <summary>
	/// Writes StreamingAssets/Localization/&lt;sheet&gt;.txt with one line per argument. The facts
	/// pass a tab-separated header (KEY and then one column per language) followed by key/text
	/// rows.
	/// </summary>
	public static void WriteSheet(string sheet, params string[] lines)
	{
		string dir = Path.Combine(Application.streamingAssetsPath, "Localization");
		Directory.CreateDirectory(dir);
		File.WriteAllLines(Path.Combine(dir, sheet + ".txt"), lines);
	}
}

/// <summary>
/// xUnit creates a new instance for each fact, so the constructor and Dispose wrap every single
/// fact.
/// </summary>
public class UiTests : EngineTest
{
	public UiTests()
	{
		FreshProcess();
	}

	public override void Dispose()
	{
		// The hint fact switches the static UICamera.currentScheme to Controller. This puts the
		// default Mouse scheme back so the glyphs of later facts do not change.
		UICamera.currentScheme = UICamera.ControlScheme.Mouse;
		base.Dispose();
		// FreshProcess runs after base.Dispose as well as in the constructor, so the statics are
		// cleared on both sides of every fact.
		FreshProcess();
	}

	// UI-1
	[Fact]
	public void UiLayerStartsOnTheLastBundleAndBuildsTheWindowsOfEachMode()
	{
		// Boots with the bundle folders, so after twelve frames the UI layer has loaded and
		// SplashScreenWindow is the open window.
		var gm = Boot();
		Window<T_7D0B406F>("SplashScreenWindow");
		Window<T_7D0B406F>("FreeRoamWindow");
		Window<T_7D0B406F>("CustomizationWindow");
		Frames(12);
		var windows = T_E7B3064D.Singleton;
		Assert.True(gm.m_UILoaded);
		Assert.True(windows.IsWindowOpen("SplashScreenWindow"));
		// The windows of other modes exist but stay inactive until their mode is entered.
		Assert.False(windows.GetWindow("FreeRoamWindow").gameObject.activeSelf);

		// SetMode opens the mode's window at once; no frame is stepped before the checks.
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		Assert.True(windows.IsWindowOpen("FreeRoamWindow"));
		Assert.True(windows.GetWindow("FreeRoamWindow").gameObject.activeSelf);
		// Leaving free roam closes FreeRoamWindow and deactivates its GameObject while the
		// customization window opens.
		gm.m_gameModeManager.SetMode(eGameMode.kCustomization);
		Assert.False(windows.IsWindowOpen("FreeRoamWindow"));
		Assert.False(windows.GetWindow("FreeRoamWindow").gameObject.activeSelf);
		Assert.True(windows.IsWindowOpen("CustomizationWindow"));
	}

	[Fact]
	public void WithoutItsBundlesTheUiLayerNeverStarts()
	{
		var gm = Boot(false);
		Window<T_7D0B406F>("SplashScreenWindow");
		Frames(12);
		Assert.False(gm.m_UILoaded);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen("SplashScreenWindow"));
		// The log line must name both the failed archive open and the uiatlases bundle.
		Assert.Contains(PlayerLoop.Log, l => l.Contains("Unable to open archive file") && l.Contains("uiatlases"));
	}

	// UI-2
	[Fact]
	public void EscapeAndFiveIdleMinutesOpenThePauseWindowInFreeRoam()
	{
		var gm = Boot();
		Window<T_7D0B406F>("FreeRoamWindow");
		Window<T_7D0B406F>("PauseWindow");
		Frames(12);
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		Frames(1);
		// Escape is held for one frame and then released. That frame opens PauseWindow above
		// FreeRoamWindow, which then stops accepting input.
		PlayerLoop.PressKey(KeyCode.Escape);
		Frames(1);
		PlayerLoop.ReleaseKey(KeyCode.Escape);
		var windows = T_E7B3064D.Singleton;
		Assert.True(windows.IsWindowOpen("PauseWindow"));
		Assert.False(windows.GetWindow("FreeRoamWindow").AcceptingInput);

		windows.CloseWindow("PauseWindow");
		// The second argument is the step size. 29 steps of 10 give 290, short of the five idle
		// minutes, so the pause window stays shut. Two more steps give 310 and it opens again.
		Frames(29, 10f);
		Assert.False(windows.IsWindowOpen("PauseWindow"));
		Frames(2, 10f);
		Assert.True(windows.IsWindowOpen("PauseWindow"));
	}

	// The window manager's rules: stack order, overlays keep input under the top window,
	// depths follow the stack, closing hands input back.
	[Fact]
	public void WindowsOpenAsAStackWhoseTopWindowTakesInput()
	{
		// Only the UI controller is created here, with no Boot. The window manager singleton is
		// read straight after, before any frame.
		T_7240AD8F.Create();
		var windows = T_E7B3064D.Singleton;
		var freeRoam = Window<T_7D0B406F>("FreeRoamWindow");
		var subtitles = Window<T_A67E7A0>("SubtitleWindow");
		// m_blockPause on the pause window is what makes PauseBlocked true while that window is on
		// top.
		var pause = Window<T_7D0B406F>("PauseWindow", w => w.m_blockPause = true);
		Frames(1);
		Assert.False(pause.gameObject.activeSelf);
		// GetWindow<T> gives null for PauseWindow because that window is a T_7D0B406F, not a
		// T_A67E7A0.
		Assert.Null(windows.GetWindow<T_A67E7A0>("PauseWindow"));
		Assert.Same(subtitles, windows.GetWindow<T_A67E7A0>("SubtitleWindow"));

		windows.OpenWindow("FreeRoamWindow");
		// Opened with true, the subtitle window joins the stack without taking over:
		// FreeRoamWindow stays CurrentWindow and keeps input.
		subtitles.OpenWindow(true);
		Assert.Same(freeRoam, windows.CurrentWindow);
		Assert.True(freeRoam.AcceptingInput && subtitles._113C1A8F5);
		Assert.False(windows.PauseBlocked);

		pause.OpenWindow();
		Assert.Same(pause, windows.CurrentWindow);
		Assert.Equal(3, windows.NumWindowsOpen);
		// Depths rise by 10 per window in stack order: 0, 10 and 20 for three windows.
		Assert.Equal(new[] { 0, 10, 20 }, new T_D25B278[] { freeRoam, subtitles, pause }.Select(w => w.m_panel.depth));
		Assert.False(freeRoam.AcceptingInput || subtitles.AcceptingInput);
		Assert.True(pause.AcceptingInput && windows.PauseBlocked);

		// BringToFront moves freeRoam to the top slot, depth 20, and makes it current.
		windows.BringToFront(freeRoam);
		Assert.Same(freeRoam, windows.CurrentWindow);
		Assert.Equal(20, freeRoam.m_panel.depth);

		// Back on the pause window closes it and deactivates it. freeRoam, already on top, keeps
		// input. Two windows remain, so the next depth is 2 × 10 = 20.
		pause.Back();
		Assert.False(pause.gameObject.activeSelf || windows.IsWindowOpen(pause));
		Assert.True(freeRoam.AcceptingInput);
		Assert.Equal(20, windows.NextDepth);

		// Opening an unknown name does not throw; it only logs "no window named LockWindow".
		windows.OpenWindow("LockWindow");
		Assert.Contains(PlayerLoop.Log, l => l.Contains("no window named LockWindow"));
		// CloseAllWindows also closes the overlay, leaving no window open and no current window.
		windows.CloseAllWindows();
		Assert.Equal(0, windows.NumWindowsOpen);
		Assert.Null(windows.CurrentWindow);
	}

	[Fact]
	public void TheMainWindowKeepsInputAndSurvivesCloseAllUntilTheSetIsCleared()
	{
		T_7240AD8F.Create();
		var windows = T_E7B3064D.Singleton;
		var menu = Window<T_7D0B406F>("MainMenuWindow");
		var popup = Popup();
		// The popup is opened first and the menu second, so the menu would be on top. Setting
		// MainWindow to the popup makes the popup current and gives it input instead.
		windows.OpenWindow(popup);
		windows.OpenWindow(menu);
		windows.MainWindow = popup;
		Assert.Same(popup, windows.CurrentWindow);
		Assert.True(popup.AcceptingInput);
		Assert.False(menu.AcceptingInput);
		// CloseAllWindows spares the main window. Only after ClearWindowSet does a second
		// CloseAllWindows close the popup too.
		windows.CloseAllWindows();
		Assert.True(windows.IsWindowOpen(popup));
		Assert.False(windows.IsWindowOpen(menu));
		windows.ClearWindowSet();
		windows.CloseAllWindows();
		Assert.False(windows.IsWindowOpen(popup));
	}

	// Popups: the popup window shows the texts, the chosen button closes it and runs its callback,
	// and the close callbacks run once.
	[Fact]
	public void APopupRunsItsChosenCallbackAndThenItsCloseCallbacksOnce()
	{
		T_7240AD8F.Create();
		var popup = Popup();
		var under = Window<T_7D0B406F>("PauseWindow");
		under.OpenWindow();
		var ui = T_7240AD8F.Singleton;
		var calls = new List<string>();
		// This overload takes a no text, a no callback and a second input, so the no label is
		// shown. The popup takes input away from the window under it.
		ui.EnablePopup("Quit?", "Quit game?", "Confirm", "Cancel", () => calls.Add("yes"), () => calls.Add("no"), eGameInput.kMenuSelect, eGameInput.kMenuBack);
		// The close callback is added to the popup window after EnablePopup.
		ui.m_popup.AddOnCloseCallback(() => calls.Add("closed"));
		Assert.True(ui.IsModalActive() && ui.PopupEnabled());
		Assert.Equal("Quit game?", popup.m_message.text);
		Assert.True(popup.m_noLabel.gameObject.activeSelf);
		Assert.True(popup.AcceptingInput);
		Assert.False(under.AcceptingInput);

		// NoPressed closes the popup before it runs the no callback, so the recorded order is
		// "closed" then "no", and input returns to the window underneath.
		popup.NoPressed();
		Assert.Equal(new[] { "closed", "no" }, calls);
		Assert.False(ui.IsPopupActive());
		Assert.True(under.AcceptingInput);

		// The one-button overload hides the no label.
		ui.EnablePopup("", "Saved.", "OK", () => calls.Add("ok"), eGameInput.kMenuSelect);
		Assert.False(popup.m_noLabel.gameObject.activeSelf);
		// DisablePopup leaves calls unchanged: the earlier close callback does not run a second
		// time, and "ok" never runs because nothing was chosen.
		ui.DisablePopup();
		Assert.Equal(new[] { "closed", "no" }, calls);
	}

	[Fact]
	public void WithoutThePopupWindowAPopupIsOnlyLogged()
	{
		T_7240AD8F.Create();
		bool called = false;
		// No ModalPopup window exists here, so EnablePopup logs, enables nothing and never calls
		// the callback.
		T_7240AD8F.Singleton.EnablePopup("", "Saved.", "OK", () => called = true, eGameInput.kMenuSelect);
		Assert.False(T_7240AD8F.Singleton.PopupEnabled());
		Assert.False(called);
		Assert.Contains(PlayerLoop.Log, l => l.Contains("no ModalPopup window"));
	}

	// Localization: keys are looked up in the loaded sheets (the given sheet first, then the
	// global one); labels with a key follow the language.
	[Fact]
	public void LocalizedLabelsFollowTheLanguageAndTheirSheet()
	{
		// Columns are KEY, EN and FR. The "\\n" writes a backslash and an n into the file, which
		// Get returns as a real newline.
		WriteSheet("global", "KEY\tEN\tFR", "GLOBAL_CODE_OKAY\tOkay\tD'accord", "GLOBAL_CODE_QUITMSG\tQuit game?\\nReally?\tQuitter ?");
		// The diner sheet gives GLOBAL_CODE_OKAY its own texts, which win once that sheet is
		// loaded.
		WriteSheet("E1_Diner", "KEY\tEN\tFR", "GLOBAL_CODE_OKAY\tSure\tBien sûr");
		T_A7F32A9D.s_language = LanguageCode.EN;
		// The language is set before loading. After LoadCriticalLocalization and Initialize,
		// s_useLocalization is on because sheets exist.
		T_A7F32A9D.LoadCriticalLocalization();
		T_A7F32A9D.Initialize();
		try
		{
			Assert.True(T_A7F32A9D.s_useLocalization);
			// The valid languages are the header columns after KEY, in their order.
			Assert.Equal(new[] { LanguageCode.EN, LanguageCode.FR }, T_A7F32A9D.GetValidLanguages());
			Assert.Equal("Quit game?\nReally?", T_A7F32A9D.Get("GLOBAL_CODE_QUITMSG"));
			// A key found in no sheet comes back as the key itself.
			Assert.Equal("MISSING_KEY", T_A7F32A9D.Get("MISSING_KEY"));
			Assert.False(T_A7F32A9D.Has("MISSING_KEY"));

			var label = Place<T_A243E23D>(new GameObject("label"));
			label.textKey = "GLOBAL_CODE_OKAY";
			Assert.Equal("Okay", label.text);
			// Setting textSheet alone does not change the text: E1_Diner is not loaded yet, so the
			// lookup falls back to the global sheet.
			label.textSheet = "E1_Diner";
			Assert.Equal("Okay", label.text);
			T_A7F32A9D.LoadLanguageSheet("E1_Diner");
			// The key is set again after loading so that the label looks its text up again; the
			// diner sheet's "Sure" now wins over the global "Okay".
			label.textKey = "GLOBAL_CODE_OKAY";
			Assert.Equal("Sure", label.text);
			Frames(1);

			int posts = 0;
			T_A7F32A9D.RegisterPostLanguageChanged(() => posts++);
			// DE is not a column in the sheets, so it is refused and the post callback does not
			// run. The FR switch relabels the label with the diner sheet's French and runs the
			// post callback once.
			Assert.False(T_A7F32A9D.TrySetLanguage(LanguageCode.DE));
			Assert.True(T_A7F32A9D.TrySetLanguage(LanguageCode.FR));
			Assert.Equal("Bien sûr", label.text);
			Assert.Equal(1, posts);
			T_A7F32A9D.UnloadLanguageSheet("E1_Diner");
			// With E1_Diner unloaded, a lookup that names that sheet falls back to the global
			// French text.
			Assert.Equal("D'accord", T_A7F32A9D.Get("GLOBAL_CODE_OKAY", "E1_Diner"));
		}
		finally
		{
			// The sheets are deleted and English is initialized again. With no sheets left,
			// localization is off, as the check after finally shows.
			Directory.Delete(Path.Combine(Application.streamingAssetsPath, "Localization"), true);
			T_A7F32A9D.s_language = LanguageCode.EN;
			T_A7F32A9D.Initialize();
		}
		Assert.False(T_A7F32A9D.s_useLocalization);
	}

	// UI-3
	[Fact]
	public void TheHintLabelIsRebuiltWithTheGlyphsOfANewControlScheme()
	{
		Boot(false);
		var hint = Place<ControlsController>(new GameObject("hint"), c => c.m_uiButtonLabel = Child<UILabel>(c, "label"));
		Frames(1);
		// The walk hint is built with keyboard glyphs under the Mouse scheme.
		hint.SetMessage(T_64B68373.eCurrentLesson.kWalk, T_64B68373.eCurrentEpisode.kE1);
		Assert.Equal("Use [W][A][S][D] to walk", hint.m_uiButtonLabel.text);
		// Changing the scheme alone rebuilds the hint with controller glyphs; SetMessage is not
		// called again.
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		Assert.Equal("Use [XL] to walk", hint.m_uiButtonLabel.text);
		hint.SetMessage(T_64B68373.eCurrentLesson.kCamera, T_64B68373.eCurrentEpisode.kE1);
		Assert.Equal("Use [XR] to move camera", hint.m_uiButtonLabel.text);
		// GetSpriteName maps a key code straight to its glyph sprite name.
		Assert.Equal("Mouse_Left_Click_04", T_408CFC35.GetSpriteName(KeyCode.Mouse0));

		// Once destroyed, the hint no longer follows a language change.
		UILabel label = hint.m_uiButtonLabel;
		UnityEngine.Object.Destroy(hint.gameObject);
		Frames(1);
		// The label is emptied by hand. Setting the language to the current one still returns
		// true, and the text stays empty because the destroyed hint is no longer called back.
		label.text = string.Empty;
		Assert.True(T_A7F32A9D.TrySetLanguage(T_A7F32A9D.s_language));
		Assert.Equal(string.Empty, label.text);
	}

	// UI-4
	[Fact]
	public void SplashesFadeInHoldAndFadeOutInOrderThenTheMainMenuOpens()
	{
		var gm = Boot();
		var splash = Window<T_EDB11480>("SplashScreenWindow", w =>
		{
			// Two logos, each with a 0.5 fade and a 0.5 hold.
			w.m_splashObjects = new UIWidget[] { Child<UISprite>(w, "logo1"), Child<UISprite>(w, "logo2") };
			w.m_transitionTime = 0.5f;
			w.m_splashScreenTime = 0.5f;
		});
		Window<T_7D0B406F>("MainMenuWindow");
		Frames(12);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(splash));
		splash.StartSplash();
		var first = new List<float>();
		var second = new List<float>();
		// Sixty steps of 0.1 record both logos' alpha after every step.
		for (int i = 0; i < 60; i++)
		{
			Frames(1, 0.1f);
			first.Add(splash.m_splashObjects[0].alpha);
			second.Add(splash.m_splashObjects[1].alpha);
		}
		// IndexOf(1f) finds the first step at full alpha. The second logo must peak later and stay
		// at 0 up to and including the first logo's peak, and the first logo must end back at 0.
		int firstPeak = first.IndexOf(1f);
		int secondPeak = second.IndexOf(1f);
		Assert.True(firstPeak > 0 && secondPeak > firstPeak);
		Assert.Equal(0f, first.Last());
		Assert.True(second.Take(firstPeak + 1).All(a => a == 0f));
		// When the sequence is over, the splash window has closed, the mode is main menu and
		// MainMenuWindow is open.
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(splash));
		Assert.Equal(eGameMode.kMainMenu, gm.m_gameModeManager.CurrentMode);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen("MainMenuWindow"));
	}

	// UI-10
	[Fact]
	public void ThePauseWindowPausesTheGameAndAsksBeforeLeavingForTheMenu()
	{
		var gm = Boot(false);
		Popup();
		var pause = Window<T_E7AEA2C5>("PauseWindow", w =>
		{
			// Five menu buttons and a bar of four prompts.
			w.m_buttons = Menu(w, 5);
			w.m_options = Bar(w, 4);
		});
		Frames(1);
		pause.OpenWindow();
		// Opening the window pauses the game, and button index 2 and the prompt bar are shown.
		Assert.True(gm.Paused);
		Assert.True(pause.m_buttons.m_buttons[2].gameObject.activeSelf);
		Assert.True(pause.m_options.ShouldShow);

		// Leaving for the main menu first asks through the popup with a fixed English message, and
		// the pause window gives up input while it is up.
		pause.OpenMainMenu();
		Assert.True(T_7240AD8F.Singleton.IsModalActive());
		Assert.Equal("Quit to main menu? All unsaved progress will be lost.", T_7240AD8F.Singleton.m_popup.m_message.text);
		Assert.False(pause.AcceptingInput);
		// Declining gives input back to the pause window and leaves the game paused.
		T_7240AD8F.Singleton.m_popup.NoPressed();
		Assert.True(pause.AcceptingInput);
		Assert.True(gm.Paused);

		// Resume closes the window and unpauses the game.
		pause.Resume();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(pause));
		Assert.False(gm.Paused);
	}

	// UI-11
	[Fact]
	public void HowToPlayPagesShowTheLiveKeyBindingsAndWrapAround()
	{
		// A sheet with only an EN column. [BUTTON1] and [BUTTON4] in the texts are filled in with
		// glyphs when the page is built.
		WriteSheet("global", "KEY\tEN", "HOWTOPLAY_UI_HOWIMOVE_PC\tMove with [BUTTON1], use things with [BUTTON4]", "HOWTOPLAY_UI_OTHER_PC\tObjective: [BUTTON1]");
		var gm = Boot(false);
		T_A7F32A9D.LoadCriticalLocalization();
		try
		{
			var howTo = Window<T_CF3FA5DC>("HowToPlayWindow", w =>
			{
				w.m_pages = Enumerable.Range(0, 3).Select(i => new GameObject("page" + i)).ToArray();
				w.m_pageText = Enumerable.Range(0, 3).Select(i => Child<T_5D6C057E>(w, "text" + i)).ToArray();
				w.m_options = Bar(w, 4);
			});
			// E is added to the interact binding before opening, and the first page shows [E] in
			// place of [BUTTON4].
			gm.m_inputManager.GetKeyBinding(eGameInput.kInteract).m_key.Add(KeyCode.E);
			howTo.OpenWindow();
			Assert.Equal("Move with [W][A][S][D], use things with [E]", howTo.m_pageText[0].text);
			// After the page is built, the interact binding holds exactly one key.
			Assert.True(gm.m_inputManager.GetKeyBinding(eGameInput.kInteract).m_key.Count == 1);
			// Previous from page 0 wraps to page 2. There the same [BUTTON1] placeholder becomes
			// [MOUSER], while on page 0 it became [W][A][S][D], so the glyphs depend on the page.
			howTo.PreviousPressed();
			Assert.True(howTo.m_pages[2].activeSelf && !howTo.m_pages[0].activeSelf);
			Assert.Equal("Objective: [MOUSER]", howTo.m_pageText[2].text);
			howTo.NextPressed();
			Assert.True(howTo.m_pages[0].activeSelf);
			// Pause is blocked while the how-to window is open.
			Assert.True(T_E7B3064D.Singleton.PauseBlocked);
		}
		finally
		{
			// Only this fact's global.txt is deleted, and the critical sheets are loaded again so
			// later facts do not see these entries.
			File.Delete(Path.Combine(Application.streamingAssetsPath, "Localization", "global.txt"));
			T_A7F32A9D.LoadCriticalLocalization();
		}
	}

	// UI-17
	[Fact]
	public void AMinorChoiceIsAnnouncedUntilItsTweenEndsAndSavingUntilTheSaveEnds()
	{
		Boot(false);
		var consequences = Window<T_B6500484>("ConsequenceWindow", w =>
		{
			w.m_majorChoice = new GameObject("major");
			w.m_majorChoiceMsg = Label(w, "majorMsg");
			w.m_majorChoiceTweens = new T_4609CBAE[0];
			w.m_majorChoiceTweenOuts = new T_4609CBAE[0];
			w.m_minorChoice = new GameObject("minor");
			w.m_minorChoiceMsg = Label(w, "minorMsg");
			w.m_minorChoiceTweenOuts = new[] { TweenGroup(w, "minorOut", 0.5f) };
			w.m_newDialog = new GameObject("dialog");
			w.m_newDialogMsg = Label(w, "dialogMsg");
			w.m_newDialogTweens = new T_4609CBAE[0];
			w.m_saving = new GameObject("saving");
			w.m_savingAnim = Child<UISpriteAnimation>(w, "savingAnim");
			w.m_learnedChoiceAnim = Child<UISpriteAnimation>(w, "learnedAnim");
			w.m_noMap = new GameObject("noMap");
		});
		Frames(1);
		// A minor choice opens the window, shows the minor object and starts its tween-out.
		consequences.MinorChoiceMade();
		var tween = consequences.m_minorChoiceTweenOuts[0].m_tweens[0];
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(consequences));
		Assert.True(consequences.m_minorChoice.activeSelf && tween.enabled);
		// At 0.1 per step, three steps (0.3) fall inside the 0.5 tween and the window stays open.
		// Four more (0.7 in all) pass its end, and the window closes and hides the minor object.
		Frames(3, 0.1f);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(consequences));
		Frames(4, 0.1f);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(consequences));
		Assert.False(consequences.m_minorChoice.activeSelf);

		// Saving shows the saving object, and two frames later both the window and that object are
		// off again.
		consequences.SaveStarted();
		Assert.True(consequences.m_saving.activeSelf);
		Frames(2);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(consequences));
		Assert.False(consequences.m_saving.activeSelf);
	}

	// UI-18
	[Fact]
	public void AnInformMessageShowsForItsTimeOrUntilItsInputIsPressed()
	{
		Boot(false);
		var inform = Window<T_859A152B>("UserInformWindow", w =>
		{
			w.m_displayLabel = Child<T_5D6C057E>(w, "text");
			var resetter = Child<T_2C4BC087>(w, "tween");
			resetter.m_tween = resetter.gameObject.AddComponent<TweenAlpha>();
			// The resetter drives a 0.2 alpha tween that starts disabled.
			resetter.m_tween.duration = 0.2f;
			resetter.m_tween.enabled = false;
			w.m_tweenResetter = resetter;
		});
		Frames(1);
		// The window is closed first, so no message is running at the start.
		inform.CloseWindow();
		Assert.False(T_859A152B.InformMessageRunning());
		Assert.True(T_859A152B.ShowInformMessage("[SPACE] Leave", 5f));
		// While the first message runs, showing the same one again returns false.
		Assert.False(T_859A152B.ShowInformMessage("[SPACE] Leave", 5f));
		Assert.True(T_859A152B.InformMessageRunning());
		Assert.Equal("[SPACE] Leave", inform.m_displayLabel.text);
		// With a time of 5, 45 steps of 0.1 (4.5) leave it open, and ten more (5.5) close it.
		Frames(45, 0.1f);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(inform));
		Frames(10, 0.1f);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(inform));
		Assert.False(T_859A152B.InformMessageRunning());

		bool dismissed = false;
		// A time of 0 with an input keeps the message up until that input. Pressing Space ends it,
		// so kSkipCutscene reacts to Space and the dismiss callback runs.
		T_859A152B.ShowInformMessage("[SPACE] Leave", 0f, null, eGameInput.kSkipCutscene, () => dismissed = true);
		Frames(20, 0.1f);
		// After 20 steps (2.0) the message is still running, so no timeout applies to it.
		Assert.True(T_859A152B.InformMessageRunning());
		PlayerLoop.PressKey(KeyCode.Space);
		Frames(5, 0.1f);
		Assert.True(dismissed);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(inform));
	}

	// UI-19
	[Fact]
	public void TheFadeOpensItsWindowAndTheViewCookieShowsOnlyItsMask()
	{
		var gm = Boot(false);
		var transition = Window<T_9A8C5124>("TransitionWindow", w => w.m_fade = Child<UISprite>(w, "fade"));
		var cookie = Window<T_A7F99C25>("OverlayCookie", w => w.cookies = new List<GameObject> { new GameObject("none"), new GameObject("binoculars") });
		Frames(1);
		// A fade of 0.5 opens TransitionWindow and sets the fade sprite to that alpha; a fade of 0
		// closes the window.
		gm.m_dawnUI.UpdateFade(0.5f, Color.black);
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(transition));
		Assert.Equal(0.5f, transition.m_fade.alpha);
		gm.m_dawnUI.UpdateFade(0f, Color.black);
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(transition));

		// With kBinoculars chosen, enabling the cookie opens its window and shows cookies[1] while
		// cookies[0] stays hidden.
		gm.m_dawnUI.currentViewCookie = T_A7F99C25.eCookieChoices.kBinoculars;
		gm.m_dawnUI.EnableViewCookie();
		Assert.True(T_E7B3064D.Singleton.IsWindowOpen(cookie));
		Assert.True(cookie.cookies[1].activeSelf);
		Assert.False(cookie.cookies[0].activeSelf);
		Frames(1);
		// Changing currentViewCookie while the cookie is shown swaps the visible mask at once.
		gm.m_dawnUI.currentViewCookie = T_A7F99C25.eCookieChoices.kNone;
		Assert.True(cookie.cookies[0].activeSelf);
		Assert.False(cookie.cookies[1].activeSelf);
		// Disabling the view cookie closes its window.
		gm.m_dawnUI.DisableViewCookie();
		Assert.False(T_E7B3064D.Singleton.IsWindowOpen(cookie));
	}

	// UI-24
	[Fact]
	public void AMenuMovesItsHighlightAndChoosesTheSelectedButton()
	{
		Boot(false);
		int chosen = -1;
		var root = new GameObject("window");
		var menu = Menu(root.transform, 3, i => chosen = i);
		// With wrapping off, a move past the last button stays put and calls m_navOffBottomCB
		// instead.
		menu.m_wraps = false;
		Frames(1);
		menu.SetCurrentToFirst();
		menu.MoveDown();
		// A 1-unit step separates the moves. Two MoveDown calls from the first button go 0, 1, 2,
		// and only button 2 is selected.
		Frames(1, 1f);
		menu.MoveDown();
		Assert.Equal(2, menu.SelectedButtonIndex);
		Assert.True(menu.m_buttons[2].Selected);
		Assert.False(menu.m_buttons[0].Selected || menu.m_buttons[1].Selected);
		int offBottom = 0;
		menu.m_navOffBottomCB = () => offBottom++;
		Frames(1, 1f);
		// The third MoveDown at the bottom keeps index 2 and calls the off-bottom callback once.
		menu.MoveDown();
		Assert.Equal(2, menu.SelectedButtonIndex);
		Assert.Equal(1, offBottom);
		menu.SelectCurrent();
		Assert.Equal(2, chosen);

		// With button 1 inactive, MoveUp from 2 skips it and lands on 0.
		menu.m_buttons[1].gameObject.SetActive(false);
		Frames(1, 1f);
		menu.MoveUp();
		Assert.Equal(0, menu.SelectedButtonIndex);

		// With input off, clicking button 0 does not choose it, and chosen stays 2.
		menu.UpdateAcceptingInput(false);
		menu.m_buttons[0].OnClick();
		Assert.Equal(2, chosen);
	}

	[Fact]
	public void SelectorsDigitsAndDirectionalButtonsKeepToTheirRange()
	{
		var selector = Place<MenuOptionSelector>(new GameObject("selector"), s =>
		{
			s.m_label = Label(s, "label");
			s.m_leftArrow = Child<UISprite>(s, "left");
			s.m_rightArrow = Child<UISprite>(s, "right");
			s.m_optionText = new[] { "Low", "Medium", "High" };
			// No text keys are given, so the label shows the m_optionText entries as they are.
			s.m_optionTextKeys = new string[0];
		});
		var changes = new List<int>();
		selector.m_changedCallback = changes.Add;
		selector.Highlight(true);
		// Three presses from option 0 move to 1, then 2, and the third changes nothing at the end.
		// The callback therefore gets [1, 2], and the right arrow hides on the last option while
		// the left one shows.
		selector.RightPressed();
		selector.RightPressed();
		selector.RightPressed();
		Assert.Equal(2, selector.CurrentOption);
		Assert.Equal("High", selector.m_label.text);
		Assert.Equal(new[] { 1, 2 }, changes);
		Assert.False(selector.m_rightArrow.gameObject.activeSelf);
		Assert.True(selector.m_leftArrow.gameObject.activeSelf);

		var digit = Place<T_6C7B7218>(new GameObject("digit"), d =>
		{
			d.m_numberLabel = Label(d, "number");
			d.m_upButton = Child<BoxCollider>(d, "up");
			d.m_downButton = Child<BoxCollider>(d, "down");
		});
		// The digit wraps both ways: 9 up gives 0, and 0 down gives 9.
		digit.SetNumber(9);
		digit.UpPressed();
		Assert.Equal("0", digit.m_numberLabel.text);
		digit.DownPressed();
		Assert.Equal(9, digit.CurrentNumber);

		var input = Place<InputButton>(new GameObject("input"));
		// With m_leftButton pointing at itself, GetNextButton(3) returns the button and
		// GetNextButton(5) returns null.
		input.m_leftButton = input;
		Assert.Same(input, input.GetNextButton(3));
		Assert.Null(input.GetNextButton(5));
	}

	[Fact]
	public void TweenGroupsAndResettersReplayOnlyWhenTheDirectionChanges()
	{
		var root = new GameObject("root");
		var group = TweenGroup(root.transform, "group", 0.2f);
		var tween = group.m_tweens[0];
		// Played backward, ResetTweens(true) puts the factor at 1. Three steps of 0.1 (0.3, beyond
		// the 0.2 duration) bring it to 0, and the tween disables itself.
		group.m_playForward = false;
		group.ResetTweens(true);
		Assert.Equal(1f, tween.tweenFactor);
		Frames(3, 0.1f);
		Assert.Equal(0f, tween.tweenFactor);
		Assert.False(tween.enabled);

		var resetter = root.AddComponent<T_2C4BC087>();
		resetter.m_tween = tween;
		int finished = 0;
		tween.AddOnFinished(() => finished++);
		resetter.m_playForward = true;
		// The first forward reset plays the tween to 1. The second call has the same direction, so
		// it does not replay, and finished stays 1.
		resetter.ResetTweenIfChangingEnabled(true);
		Frames(3, 0.1f);
		Assert.Equal(1f, tween.tweenFactor);
		resetter.ResetTweenIfChangingEnabled(true);
		Frames(3, 0.1f);
		Assert.Equal(1, finished);
		// Switching to backward replays once. The next reset in the same direction does not
		// restart it, so the factor ends at 0 with two finishes in all.
		resetter.m_playForward = false;
		resetter.ResetTweenIfChangingEnabled(true);
		Frames(2, 0.1f);
		resetter.ResetTweenIfChangingEnabled(true);
		Frames(2, 0.1f);
		Assert.Equal(0f, tween.tweenFactor);
		Assert.Equal(2, finished);
	}

	// UI-25
	[Fact]
	public void ACarouselSetsUpANewItemPerDataAndAHeldPressCountsAsAHold()
	{
		var root = new GameObject("carousel");
		var template = Child<PanelInputHandler>(root.transform, "item");
		// The template sits at x = 10; each added item is a copy of it.
		template.transform.localPosition = new Vector3(10f, 0f, 0f);
		var carousel = Place<ItemCarousel>(root, c => { c.m_item = template; c.m_maxVisible = 2; c.m_itemOffset = new Vector2(100f, 0f); });
		var setUp = new List<PanelInputHandler>();
		// Init takes the callback that sets up each new item, and each added item is passed to it
		// once.
		carousel.Init(setUp.Add);
		var data = new object();
		// Adding the same data object again returns false and sets up no second item. The one item
		// is a clone parented to root that stores the data.
		Assert.True(carousel.AddItem(data));
		Assert.False(carousel.AddItem(data));
		Assert.Single(setUp);
		Assert.NotSame(template, setUp[0]);
		Assert.Same(root.transform, setUp[0].transform.parent);
		Assert.Same(data, setUp[0].m_storedData);

		int holds = 0;
		setUp[0].m_holdCallback = h => holds++;
		// With the press held, one 0.1 step gives no hold and a second step gives one, so the hold
		// time lies between 0.1 and 0.2.
		setUp[0].OnPress(true);
		Frames(1, 0.1f);
		Assert.Equal(0, holds);
		Frames(1, 0.1f);
		Assert.Equal(1, holds);
		// Starting a drag stops further hold callbacks while the press continues.
		setUp[0].OnDragStart();
		Frames(2, 0.1f);
		Assert.Equal(1, holds);
	}

	// UI-15
	[Fact]
	public void AChoiceRowShowsRoundedPercentagesAndMarksTheChosenOption()
	{
		var row = Place<T_80D0C1C9>(new GameObject("row"), r =>
		{
			r.m_dash = Label(r, "dash");
			r.m_choice = Label(r, "choice");
			r.m_percent = Label(r, "percent");
			r.m_chosen = Child<UISprite>(r, "chosen");
		});
		// 0.456 is 45.6%, shown as 46%; 0.004 is 0.4%, shown as 0%.
		row.SetFriendPercent(0.456f);
		row.SetWorldPercent(0.004f);
		// Setup(true, false) shows the friend percent, colours the choice with index 1 and shows
		// the chosen mark at alpha 1. Setup(false, true) shows the world percent, colours the dash
		// with index 3 and hides the mark.
		row.Setup(true, false);
		Assert.Equal("46%", row.m_percent.text);
		Assert.Equal(1, row.m_choice.insideColorIndex);
		Assert.Equal(1f, row.m_chosen.alpha);
		row.Setup(false, true);
		Assert.Equal("0%", row.m_percent.text);
		Assert.Equal(3, row.m_dash.insideColorIndex);
		Assert.Equal(0f, row.m_chosen.alpha);
	}

	// UI-13: the credits bundle and the Resources credit panel are content the repo does not hold;
	// the panel and the glyph check the credits window uses are built here.
	[Fact]
	public void CreditPanelsStackBelowEachOtherAndRiseAndMissingGlyphsAreFound()
	{
		var font = new GameObject("font").AddComponent<UIFont>();
		// GetGlyph with true creates glyphs for A, B and C in the bitmap font.
		foreach (char c in "ABC") font.bmFont.GetGlyph(c, true);
		// The space and the newline count as present even without glyphs, while U+03A9 has no
		// glyph, so that text has missing characters.
		Assert.False(T_20054F35.HasMissingCharacters(font, "AB C\n"));
		Assert.True(T_20054F35.HasMissingCharacters(font, "A\u03A9"));

		var active = new GameObject("active").transform;
		var queue = new GameObject("queue").transform;
		T_6AFCB1DC Panel(string name)
		{
			return Place<T_6AFCB1DC>(new GameObject(name), p =>
			{
				p.m_header = Child<UILabel>(p, "header");
				p.m_subHeader = Child<UILabel>(p, "subHeader");
				p.m_title = Child<UILabel>(p, "title");
				p.m_body = Child<UILabel>(p, "body");
				p.m_image = Child<UITexture>(p, "image");
				p.m_end = new GameObject("end");
				p.m_end.transform.SetParent(p.transform, false);
			});
		}
		// Speed 100 and an offset of 1080 / 20 = 54.
		T_6AFCB1DC.s_CreditsSpeed = 100f;
		T_6AFCB1DC.s_offset = 1080f / 20f;
		var first = Panel("credit0");
		var second = Panel("credit1");
		// The first panel has a header, a title and a two-line body, and no sub header, so that
		// label is hidden. Its end marker sits at -64, and the second panel, given the first as
		// the one above it, starts at -84.
		first.activate(active, "DIRECTED BY", null, "Someone", "A\nB", null, null);
		second.activate(active, "MUSIC", null, null, null, null, first.gameObject);
		Assert.False(first.m_subHeader.gameObject.activeSelf);
		Assert.Equal(-64f, first.getEnd().transform.localPosition.y);
		Assert.Equal(-84f, second.transform.localPosition.y);
		// Two steps of 0.5 at speed 100 give a rise of 100, the y the first panel reaches.
		Frames(2, 0.5f);
		Assert.Equal(100f, first.transform.localPosition.y, 3);
		// deactivate moves the panel under queue, and after a frame its local position is zero.
		second.deactivate(queue);
		Frames(1, 0.5f);
		Assert.Same(queue, second.transform.parent);
		Assert.Equal(Vector3.zero, second.transform.localPosition);
	}

	// UI-22
	[Fact]
	public void TheTutorialShowsItsHintAfterTheLessonDelayAndWalkingMovesOnToTheCamera()
	{
		var gm = Boot(false);
		Place<T_7642E9D5>(new GameObject("keyboard"));
		var tutorial = Window<T_64B68373>("TutorialWindow", w =>
		{
			w.m_tutorialUI = Place<ControlsController>(new GameObject("hint"), c => c.m_uiButtonLabel = Child<UILabel>(c, "label"));
			w.m_tutorialUI.transform.SetParent(w.transform, false);
			var fade = Child<UISprite>(w, "fade").gameObject.AddComponent<TweenAlpha>();
			fade.enabled = false;
			w.m_tweenReseter = fade.gameObject.AddComponent<T_2C4BC087>();
			w.m_tweenReseter.m_tween = fade;
			// The tutorial window gets a hint controller, a disabled fade tween with its resetter,
			// and a walk timer of 1.
			w.m_walkTimer = 1f;
		});
		gm.m_gameModeManager.SetMode(eGameMode.kFreeRoam);
		Frames(1);
		tutorial.OpenWindow();
		tutorial.SetTutorial(T_64B68373.eCurrentLesson.kWalk, T_64B68373.eCurrentEpisode.kE1);
		// After 5 frames the walk hint is still hidden and after 12 it shows, so the lesson delay
		// ends between them.
		Frames(5);
		Assert.False(tutorial.m_tutorialUI.gameObject.activeSelf);
		Frames(7);
		Assert.True(tutorial.m_tutorialUI.gameObject.activeSelf);
		Assert.Equal("Use [W][A][S][D] to walk", tutorial.m_tutorialUI.m_uiButtonLabel.text);

		// Holding W for two frames finishes the walk lesson: the lesson moves on to the camera and
		// the walk input is recorded as pressed.
		PlayerLoop.PressKey(KeyCode.W);
		Frames(2);
		PlayerLoop.ReleaseKey(KeyCode.W);
		Assert.Equal(T_64B68373.eCurrentLesson.kCamera, tutorial.m_currentLesson);
		Assert.True(tutorial.m_walkInputPressed);
	}

	// The game data file as the exporter writes the data project: two episodes and one video
	// (the key art bundle it asks for is content the repo does not hold).
	private static void WriteExtrasGameData(bool videoAvailable)
	{
		// Each JSON object names the class to build in $type. videoAvailable sets the one video's
		// "available" flag.
		WriteGameData("{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E1\",\"episodeNumber\":1}",
			"{\"$type\":\"JALVEVIA.T_3502BF5D\",\"nodeName\":\"E2\",\"episodeNumber\":2}",
			"{\"$type\":\"JALVEVIA.T_217E2223\",\"nodeName\":\"Video1\",\"nameKey\":\"EXTRAS_VIDEO_1\",\"descriptionKey\":\"EXTRAS_VIDEO_1_DESC\",\"keyArt\":\"UI/video1\",\"keyArtSmall\":\"UI/video1\",\"available\":" + (videoAvailable ? "true" : "false") + "}");
	}

	// The main menu window of the UI bundle with its menu controller.
	internal static MainMenuWindow MainMenuWindowOf()
	{
		// Fills every field the main menu touches. The scrolling news label gets a disabled
		// TweenPosition and a resetter that points at it.
		return Window<MainMenuWindow>("MainMenuWindow", w =>
		{
			w.m_titleImage = new GameObject("titleImage");
			w.m_title = new GameObject("title");
			w.m_titleProfileSwitcher = new GameObject("profileSwitcher");
			w.m_profileLabel = Label(w, "profile");
			w.m_titleContinue = Button(w, "continue");
			w.m_titleProfileSwitcherButton = Button(w, "switcher");
			var menu = new GameObject("mainMenu");
			menu.transform.SetParent(w.transform, false);
			w.m_mainMenu = Place<MainMenu>(menu, m =>
			{
				m.m_window = w;
				m.m_scrollingPanel = Child<UIPanel>(m, "scrolling");
				m.m_scrollingLabel = Label(m.m_scrollingPanel, "news");
				m.m_scrollingTween = m.m_scrollingLabel.gameObject.AddComponent<TweenPosition>();
				m.m_scrollingTween.enabled = false;
				m.m_scrollingTweenReset = m.m_scrollingLabel.gameObject.AddComponent<T_2C4BC087>();
				m.m_scrollingTweenReset.m_tween = m.m_scrollingTween;
				m.m_versionLabel = Child<UILabel>(m, "version");
				m.m_profileLabel = Label(m, "profile");
				m.m_saveSlotLabel = Child<UILabel>(m, "slot");
				m.m_topRightTable = Child<UITable>(m, "topRight");
				// Four menu buttons and five prompts.
				m.m_buttons = Menu(m, 4);
				m.m_exitButton = Button(m, "exit");
				m.m_seAccountUI = Child<OnlineAccountUI>(m, "account");
				m.m_options = Bar(m, 5);
			});
		});
	}

	// The extras window of the UI bundle: its four buttons, the credits list and the videos page
	// with two video buttons.
	internal static T_94254EC4 ExtrasWindowOf()
	{
		return Window<T_94254EC4>("ExtrasWindow", w =>
		{
			// The menu's buttons 0 to 3 are, in order, videos, choices, jukebox and credits.
			w.m_buttons = Menu(w, 4);
			w.m_videosButton = w.m_buttons.m_buttons[0];
			w.m_choicesButton = w.m_buttons.m_buttons[1];
			w.m_jukeboxButton = w.m_buttons.m_buttons[2];
			w.m_creditsButton = w.m_buttons.m_buttons[3];
			// A credits list of three buttons, one per episode in the extras fact.
			w.m_credits = Menu(w, 3);
			w.m_videos = Child<T_C308F774>(w, "videos");
			var list = new GameObject("videoList");
			list.transform.SetParent(w.m_videos.transform, false);
			var buttons = new List<T_9E2FDFCF>();
			// Two video buttons, each pointing back at the videos page through m_videoParent.
			for (int i = 0; i < 2; i++)
			{
				var button = Child<T_719FBC8E>(list.transform, "video" + i);
				button.m_label = Label(button, "label");
				button.m_comingSoonTitle = Label(button, "title");
				button.m_buttonKeyArt = Child<UITexture>(button, "keyArt");
				button.m_comingSoon = new GameObject("comingSoon");
				button.m_playable = new GameObject("playable");
				button.m_frameAnim = Child<UISpriteAnimation>(button, "frame");
				button.m_videoParent = w.m_videos;
				buttons.Add(button);
			}
			// The "videoList" object carries the menu for the video buttons.
			w.m_videos.m_buttons = Place<T_51AF6A60>(list, m => m.m_buttons = buttons);
			w.m_videos.m_previewDescription = Label(w.m_videos, "description");
		});
	}

	// UI-12
	[Fact]
	public void ExtrasShowTheVideosAndBackLeavesVideosThenCreditsThenReturnsToTheMainMenu()
	{
		WriteExtrasGameData(true);
		var gm = Boot(false);
		var main = MainMenuWindowOf();
		var extras = ExtrasWindowOf();
		Frames(1);
		// The model as a fresh state leaves it (the repo holds no initial data), with episode 1 played.
		GameStateModel model = gm.m_gameStateManager.GetCurrentModel();
		// The model is reset, E1 is added and E1 is marked finished.
		model.ResetToInitial();
		model.AddEpisode("E1");
		model.SetEpisodeStateByName("E1", EpisodePlaythroughModel.eEpisodePlayState.kFinished);
		var windows = T_E7B3064D.Singleton;
		main.OpenWindow();
		main.OpenMainMenu();
		// Opening extras hides the main menu's buttons and makes extras the current window. With
		// E1 finished the choices button shows, and the videos button is hidden.
		main.m_mainMenu.OpenExtras();
		Assert.Same(extras, windows.CurrentWindow);
		Assert.False(main.m_mainMenu.m_buttons.gameObject.activeSelf);
		Assert.True(extras.m_buttons.gameObject.activeSelf);
		Assert.False(extras.m_videosButton.gameObject.activeSelf);
		Assert.True(extras.m_choicesButton.gameObject.activeSelf);

		// Only one video is in the data. Button 0 shows its name key as is, since no sheet is
		// loaded, and button 1 is hidden. The preview carries the video's description key.
		extras.VideosPressed();
		var videoButtons = extras.m_videos.m_buttons.m_buttons.Cast<T_719FBC8E>().ToList();
		Assert.True(extras.m_videos.gameObject.activeSelf);
		Assert.False(extras.m_buttons.gameObject.activeSelf);
		Assert.Equal("EXTRAS_VIDEO_1", videoButtons[0].m_label.text);
		Assert.True(videoButtons[0].m_playable.activeSelf);
		Assert.False(videoButtons[1].gameObject.activeSelf);
		Assert.Equal("EXTRAS_VIDEO_1_DESC", extras.m_videos.m_previewDescription.textKey);

		// Back from the videos page returns to the extras buttons, and the window stays current.
		extras.Back();
		Assert.False(extras.m_videos.gameObject.activeSelf);
		Assert.True(extras.m_buttons.gameObject.activeSelf);
		Assert.Same(extras, windows.CurrentWindow);

		extras.CreditsPressed();
		Assert.True(extras.m_credits.gameObject.activeSelf && !extras.m_buttons.gameObject.activeSelf);
		// Episode 2 names no product the user owns and episode 3 is not in the data: both hidden.
		Assert.True(extras.m_credits.m_buttons[0].gameObject.activeSelf);
		Assert.False(extras.m_credits.m_buttons[1].gameObject.activeSelf || extras.m_credits.m_buttons[2].gameObject.activeSelf);
		// Back from the credits list returns to the extras buttons, and the window stays open.
		extras.Back();
		Assert.False(extras.m_credits.gameObject.activeSelf);
		Assert.True(extras.m_buttons.gameObject.activeSelf);
		Assert.True(windows.IsWindowOpen(extras));

		// Back from the extras buttons closes the window. The main menu becomes current again,
		// with its buttons and title image shown and input restored.
		extras.Back();
		Assert.False(windows.IsWindowOpen(extras));
		Assert.Same(main, windows.CurrentWindow);
		Assert.True(main.m_mainMenu.m_buttons.gameObject.activeSelf && main.m_titleImage.activeSelf);
		Assert.True(main.AcceptingInput);
	}

	// Without a video that can be watched the videos page stays shut and a popup says so.
	[Fact]
	public void ExtrasWithoutAWatchableVideoShowAPopupInsteadOfTheVideosPage()
	{
		// Here the video is not available, and no episode is set up, so the choices button stays
		// hidden.
		WriteExtrasGameData(false);
		Boot(false);
		var popup = Popup();
		var main = MainMenuWindowOf();
		var extras = ExtrasWindowOf();
		Frames(1);
		main.OpenWindow();
		main.m_mainMenu.OpenExtras();
		Assert.False(extras.m_choicesButton.gameObject.activeSelf);
		// Pressing videos raises the popup with its message key and keeps the videos page shut and
		// the extras buttons shown.
		extras.VideosPressed();
		Assert.True(T_7240AD8F.Singleton.IsModalActive());
		Assert.Equal("EXTRAS_CODE_NOVIDEOSMSG", popup.m_message.text);
		Assert.False(extras.m_videos.gameObject.activeSelf);
		Assert.True(extras.m_buttons.gameObject.activeSelf);
	}
}
