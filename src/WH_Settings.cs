/// <summary>
/// The settings groups the settings system sets up and reloads from prefs, each carried out by
/// its Opt_GraphicsPrefs group.
/// </summary>
public static class WH_Settings
{
	public static class _Init
	{
		/// <summary>
		/// First run: picks the video settings for the graphics card.
		/// </summary>
		public static void SetInitialSettings()
		{
			Opt_GraphicsPrefs.Video.SetInitialSettings();
		}

		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Universal.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Video
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Video.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Audio
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Audio.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Game
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Game.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Controls
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Controls.ResetAllSettingsFromPrefs();
			Opt_GraphicsPrefs.KeyBindings.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Accessibility
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.Subtitles.ResetAllSettingsFromPrefs();
		}
	}

	public static class _Experimental
	{
		public static void ResetAllSettingsFromPrefs()
		{
			Opt_GraphicsPrefs.EyeTracking.ResetAllSettingsFromPrefs();
		}
	}
}
