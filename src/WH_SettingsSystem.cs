/// <summary>
/// Base of the settings system, over the prefs store: while m_PrefsSet is false the settings
/// groups are being set, and the first value each of them writes is kept as that key's default.
/// </summary>
internal class WH_SettingsSystem : T_4374D5FF
{
	public static bool m_PrefsSet
	{
		get { return m_defaultValuesLocked; }
		set { m_defaultValuesLocked = value; }
	}
}
