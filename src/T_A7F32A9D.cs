using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Game localization. Texts live in sheets: StreamingAssets/Localization/&lt;sheet&gt;.txt, UTF-8,
/// one key a line, tab-separated; the first line is "KEY" followed by one LanguageCode name per
/// column (for example "KEY	EN	FR"), and "\n" in a text stands for a line break. The "global"
/// sheet is loaded first and says which languages the game offers; levels load and unload their
/// own sheets. Only the column of the current language is kept.
/// </summary>
public static class T_A7F32A9D
{
	public const string c_globalSheet = "global";
	public const string c_folder = "Localization";

	public static LanguageCode s_language = LanguageCode.EN;

	/// <summary>
	/// True once the global sheet has loaded; callers show their built-in English texts otherwise.
	/// </summary>
	public static bool s_useLocalization = false;

	private static Dictionary<string, Dictionary<string, string>> s_sheets = new Dictionary<string, Dictionary<string, string>>();
	private static List<LanguageCode> s_validLanguages = new List<LanguageCode>();
	private static Action s_languageChanged;
	private static Action s_postLanguageChanged;

	/// <summary>
	/// Loads the global sheet, which the first menus and popups need.
	/// </summary>
	public static void LoadCriticalLocalization()
	{
		LoadLanguageSheet(c_globalSheet);
	}

	/// <summary>
	/// Reloads every loaded sheet in the current language (or in the first language the global
	/// sheet offers, when it does not offer the current one).
	/// </summary>
	public static void Initialize()
	{
		LoadCriticalLocalization();
		if (s_validLanguages.Count > 0 && !s_validLanguages.Contains(s_language))
		{
			s_language = s_validLanguages[0];
		}
		ReloadSheets();
	}

	public static void LoadLanguageSheet(string sheet)
	{
		if (string.IsNullOrEmpty(sheet))
		{
			return;
		}
		string path = Path.Combine(Path.Combine(Application.streamingAssetsPath, c_folder), sheet + ".txt");
		if (!File.Exists(path))
		{
			// A sheet that is gone is no longer loaded; without the global sheet the built-in
			// texts are used.
			Debug.LogWarning("Localization: no sheet " + path);
			s_sheets.Remove(sheet);
			if (sheet == c_globalSheet)
			{
				s_validLanguages.Clear();
				s_useLocalization = false;
			}
			return;
		}
		string[] lines = File.ReadAllLines(path);
		Dictionary<string, string> texts = new Dictionary<string, string>();
		int column = -1;
		if (lines.Length > 0)
		{
			string[] header = lines[0].Split('\t');
			List<LanguageCode> languages = new List<LanguageCode>();
			for (int i = 1; i < header.Length; i++)
			{
				LanguageCode code;
				if (Enum.TryParse(header[i].Trim(), true, out code))
				{
					languages.Add(code);
					if (code == s_language)
					{
						column = i;
					}
				}
			}
			if (sheet == c_globalSheet)
			{
				s_validLanguages = languages;
			}
		}
		for (int i = 1; i < lines.Length && column > 0; i++)
		{
			string[] cells = lines[i].Split('\t');
			if (cells.Length > column && !string.IsNullOrEmpty(cells[0]))
			{
				texts[cells[0].Trim()] = cells[column].Replace("\\n", "\n");
			}
		}
		s_sheets[sheet] = texts;
		if (sheet == c_globalSheet)
		{
			s_useLocalization = true;
		}
	}

	public static void UnloadLanguageSheet(string sheet)
	{
		if (!string.IsNullOrEmpty(sheet) && sheet != c_globalSheet)
		{
			s_sheets.Remove(sheet);
		}
	}

	/// <summary>
	/// The text of a key in the current language, looked up in every loaded sheet, the global one
	/// first; a key that is not found is returned as it is.
	/// </summary>
	public static string Get(string key)
	{
		return Get(key, string.Empty);
	}

	/// <summary>
	/// As Get(key), looking in the given sheet before the others.
	/// </summary>
	public static string Get(string key, string sheet)
	{
		string text;
		if (TryGet(key, sheet, out text))
		{
			return text;
		}
		return key;
	}

	public static bool Has(string key)
	{
		return Has(key, string.Empty);
	}

	public static bool Has(string key, string sheet)
	{
		string text;
		return TryGet(key, sheet, out text);
	}

	private static bool TryGet(string key, string sheet, out string text)
	{
		text = null;
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		Dictionary<string, string> texts;
		if (!string.IsNullOrEmpty(sheet) && s_sheets.TryGetValue(sheet, out texts) && texts.TryGetValue(key, out text))
		{
			return true;
		}
		if (s_sheets.TryGetValue(c_globalSheet, out texts) && texts.TryGetValue(key, out text))
		{
			return true;
		}
		foreach (KeyValuePair<string, Dictionary<string, string>> pair in s_sheets)
		{
			if (pair.Value.TryGetValue(key, out text))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The languages of the global sheet's columns, in their order; only the current language
	/// while no global sheet is loaded.
	/// </summary>
	public static List<LanguageCode> GetValidLanguages()
	{
		if (s_validLanguages.Count == 0)
		{
			return new List<LanguageCode> { s_language };
		}
		return new List<LanguageCode>(s_validLanguages);
	}

	public static List<string> GetValidLanguageNames()
	{
		List<string> names = new List<string>();
		List<LanguageCode> languages = GetValidLanguages();
		for (int i = 0; i < languages.Count; i++)
		{
			names.Add(languages[i].ToString());
		}
		return names;
	}

	/// <summary>
	/// Switches to a language the game offers: the loaded sheets are read again in it, then the
	/// language-changed and the post-language-changed callbacks run.
	/// </summary>
	public static bool TrySetLanguage(LanguageCode language)
	{
		if (!GetValidLanguages().Contains(language))
		{
			return false;
		}
		s_language = language;
		ReloadSheets();
		if (s_languageChanged != null)
		{
			s_languageChanged();
		}
		if (s_postLanguageChanged != null)
		{
			s_postLanguageChanged();
		}
		return true;
	}

	private static void ReloadSheets()
	{
		List<string> sheets = new List<string>(s_sheets.Keys);
		for (int i = 0; i < sheets.Count; i++)
		{
			LoadLanguageSheet(sheets[i]);
		}
	}

	public static void RegisterLanguageChanged(Action callback)
	{
		s_languageChanged -= callback;
		s_languageChanged += callback;
	}

	public static void UnregisterLanguageChanged(Action callback)
	{
		s_languageChanged -= callback;
	}

	public static void RegisterPostLanguageChanged(Action callback)
	{
		s_postLanguageChanged -= callback;
		s_postLanguageChanged += callback;
	}

	public static void UnregisterPostLanguageChanged(Action callback)
	{
		s_postLanguageChanged -= callback;
	}
}
