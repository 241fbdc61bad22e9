using System;

/// <summary>
/// Base of the settings system: whether every settings group has been set from prefs, and the
/// prefs store calls the groups reload through.
/// </summary>
internal class WH_SettingsSystem
{
	public static bool m_PrefsSet = false;

	public static event Action onPrefsInitialized
	{
		add { T_4374D5FF.onPrefsInitialized += value; }
		remove { T_4374D5FF.onPrefsInitialized -= value; }
	}

	public static void WriteNumber(string key, float value)
	{
		T_4374D5FF.WriteNumber(key, value);
	}
}
