/*
 * Binds four option selectors to the language and subtitle preferences. Awake subscribes the
 * handlers, so any selector change writes straight to the preferences. Setup fills in the language
 * names, and RefreshCurrentValues pulls the stored values back into the selectors, calling
 * SetCurrentOption only where they differ. RefreshTables runs after a language change and
 * refreshes the audio buttons and option tables in both settings windows.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubtitleSettings : MonoBehaviour {
	public MenuOptionSelector m_languageSetting;
	
	public MenuOptionSelector m_subtitleToggle;
	
	public MenuOptionSelector m_subtitleSize;
	
	public MenuOptionSelector m_overlayToggle;

	/// <summary>
	/// Writes the defaults to preferences without moving the selectors; ResetToDefaults does both.
	/// </summary>
	public void SetDefaultValues()
	{
		OnSubtitleToggleChanged(1);
		OnSubtitleSizeChanged(0);
		OnOverlayToggleChanged(0);
	}

	void Awake()
	{
		m_languageSetting.m_changedCallback += OnLanguageChanged;
		m_subtitleToggle.m_changedCallback += OnSubtitleToggleChanged;
		m_subtitleSize.m_changedCallback += OnSubtitleSizeChanged;
		m_overlayToggle.m_changedCallback += OnOverlayToggleChanged;
		T_A7F32A9D.RegisterPostLanguageChanged(RefreshTables);
	}

	public void Setup()
	{
		List<string> languageNames = T_A7F32A9D.GetValidLanguageNames();
		m_languageSetting.m_optionText = languageNames.ToArray();
		// The options carry no text keys, only the names set above.
		m_languageSetting.m_optionTextKeys = new string[0];
		RefreshCurrentValues();
	}

	public void RefreshCurrentValues()
	{
		int option = Opt_GraphicsPrefs.Subtitles.GetSubtitlesToggled();
		if (m_subtitleToggle.CurrentOption != option)
		{
			m_subtitleToggle.SetCurrentOption(option);
		}
		option = Opt_GraphicsPrefs.Subtitles.GetSubtitleSize();
		if (m_subtitleSize.CurrentOption != option)
		{
			m_subtitleSize.SetCurrentOption(option);
		}
		option = Opt_GraphicsPrefs.Subtitles.GetSubtitleOverlayToggled();
		if (m_overlayToggle.CurrentOption != option)
		{
			m_overlayToggle.SetCurrentOption(option);
		}
		LanguageCode language = T_A7F32A9D.s_language;
		List<LanguageCode> validLanguages = T_A7F32A9D.GetValidLanguages();
		// The selector index is the language's position in GetValidLanguages, and
		// OnLanguageChanged maps it back the same way.
		for (int i = 0; i < validLanguages.Count; i++)
		{
			if (validLanguages[i] == language && m_languageSetting.CurrentOption != i)
			{
				m_languageSetting.SetCurrentOption(i);
			}
		}
	}

	public void ResetToDefaults()
	{
		SetDefaultValues();
		m_subtitleToggle.SetCurrentOption(1);
		m_subtitleSize.SetCurrentOption(0);
		m_overlayToggle.SetCurrentOption(0);
	}

	void OnLanguageChanged(int option)
	{
		List<LanguageCode> validLanguages = T_A7F32A9D.GetValidLanguages();
		// Indices outside the valid language list are ignored.
		if (option >= 0 && option < validLanguages.Count && T_A7F32A9D.TrySetLanguage(validLanguages[option]))
		{
		}
	}

	public void RefreshTables()
	{
		// Each window is handled only if it is found, and its audio buttons only if they exist.
		T_CCEFA2EA window = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("SettingsWindow");
		if (window != null)
		{
			if (window.m_audioSettings != null && window.m_audioSettings.m_buttons != null)
			{
				window.m_audioSettings.m_buttons.RefreshButtons();
			}
			window.m_options.m_table.Reposition();
		}
		window = T_E7B3064D.Singleton.GetWindow<T_CCEFA2EA>("DarkSettingsWindow");
		if (window != null)
		{
			if (window.m_audioSettings != null && window.m_audioSettings.m_buttons != null)
			{
				window.m_audioSettings.m_buttons.RefreshButtons();
			}
			window.m_options.m_table.Reposition();
		}
	}

	void OnSubtitleToggleChanged(int option)
	{
		Opt_GraphicsPrefs.Subtitles.SetSubtitlesToggled(option);
	}

	void OnSubtitleSizeChanged(int option)
	{
		Opt_GraphicsPrefs.Subtitles.SetSubtitleSize(option);
	}

	void OnOverlayToggleChanged(int option)
	{
		Opt_GraphicsPrefs.Subtitles.SetSubtitleOverlayToggled(option);
	}
}
