/// <summary>
/// Settings of this platform, applied after every settings group is reloaded from prefs: a
/// screen resolution and display mode stored by the video settings.
/// </summary>
public static class P_SETTINGS
{
	public static void InitializeSettings()
	{
		if (T_4374D5FF.HasStringKey(Opt_GraphicsPrefs.Video.c_SCREEN_RESOLUTION))
		{
			Opt_GraphicsPrefs.Video.SetScreenResolution(Opt_GraphicsPrefs.Video.GetIdolPrefResolution(), false);
		}

		if (T_4374D5FF.HasNumberKey(Opt_GraphicsPrefs.Video.c_DISPLAY_MODE))
		{
			Opt_GraphicsPrefs.Video.SetDisplayMode(Opt_GraphicsPrefs.Video.GetIdolPrefDisplayMode(), false);
		}
	}
}
