/*
 * Stores and applies player options, grouped into nested static classes for video, audio,
 * controls, game scale, brightness, subtitles, key bindings and eye tracking. Most settings pair a
 * key constant and a default with a getter that reads T_4374D5FF using that default and a setter
 * that pushes the value to the live system (when its owner exists) and then writes it back. Each
 * group's ResetAllSettingsFromPrefs feeds every getter into its setter, so stored values are
 * re-applied in one call. Video also chooses a first-run quality preset and resolution from the
 * graphics device name and memory, and SaveSettings snapshots the live video state before calling
 * T_4374D5FF.Save.
 */
using UnityEngine;

public class Opt_GraphicsPrefs
{
	/// <summary>
	/// The numeric value of a level is what gets stored under c_QUALITY_LEVEL_KEY. kCustom marks
	/// component settings that match no preset (see CheckQualityLevel), and SetQualityLevel leaves
	/// the components untouched for it.
	/// </summary>
	public enum QualityLevels
	{
		kLow = 0,
		kMedium,
		kHigh,
		kHella,
		kCustom,
	}

	public class Video
	{
		/// <summary>
		/// Storage keys for T_4374D5FF; renaming a string makes values already saved under the old
		/// key unreachable, so the getters fall back to defaults.
		/// </summary>
		public const string c_QUALITY_LEVEL_KEY = "Render_GeneralQuality";
		public const string c_SCREEN_RESOLUTION = "Screen_Resolution";
		public const string c_DISPLAY_MODE = "DISPLAY_MODE";
		public const string c_VSYNC = "VSync";
		public const string c_MSAA_LEVEL = "MSAA_Level";
		public const string c_FXAA_KEY = "Render_FXAA";
		public const string c_LOD_KEY = "Render_LODQuality";
		public const string c_TEXTURE_QUALITY_KEY = "Render_TextureQuality";
		public const string c_EFFECTS_QUALITY_KEY = "Render_FXQuality";
		public const string c_SHADOW_QUALITY_KEY = "Render_ShadowQuality";
		public const string c_ADVANCED_VIDEO_SETTINGS_NAME_KEY = "Render_SettingsName";

		/// <summary>
		/// Fallbacks passed to the T_4374D5FF reads. The quality level is read as a float, so the
		/// enum default is cast to float here and cast back in GetQualityLevel.
		/// </summary>
		public const float c_QualityLevelDefault = (float)QualityLevels.kHigh;
		/// <summary>
		/// Uses the uppercase 'X' form that ResolutionToString writes and ParseResolution splits
		/// on.
		/// </summary>
		public const string c_ScreenResolutionDefault = "640X480";
		/// <summary>
		/// 1 means windowed under the convention of GetDisplayMode and SetDisplayMode, where 0 is
		/// fullscreen.
		/// </summary>
		public const int c_DisplayModeDefault = 1;
		/// <summary>
		/// 1 maps to a 60 fps target frame rate in SetVSyncNow.
		/// </summary>
		public const int c_VSyncDefault = 1;
		public const int c_FXAADefault = 2;
		public const float c_MSAADefault = 0f;
		public const float c_LODDefault = 2.0f;
		public const int c_TextureQualityDefault = 1;
		public const float c_EffectsQualityDefault = (float)GraphicsQualitySettings.QualitySetting.kHigh;
		public const float c_ShadowQualityDefault = (float)GraphicsQualitySettings.QualitySetting.kHigh;
		public const string c_VideoSettingsNameDefault = "High";

		// Reset Functions
		public static void ResetAllSettingsFromPrefs()
		{
			// Adjust all video prefernce options here!  This eliminates the need to manually adjust settings
			// for each system.  Instead, add new settings/connections within this function!
			SetSetingsDesignation(GetSettingsDesignation());
			// save is false for these calls so stored values reach the live settings without being
			// rewritten. Resolution and display mode are not re-applied by this method.
			SetVSync(GetVSync(), false);
			SetFXAA(GetFXAA(), false);
			SetTextureQuality(GetTextureQuality(), false);
			SetEffectsQuality(GetEffectsQuality(), false);
			SetShadowQuality(GetShadowQuality(), false);
			// Runs last so CheckQualityLevel sees the component values applied just above. For a
			// preset it re-applies the same values, and for kCustom it changes nothing. The
			// setters inside SetQualityLevel save regardless of the false passed here; only the
			// overall level key honours it.
			SetQualityLevel(CheckQualityLevel(), false);
		}

		// Set rules for Different graphics.
		public static void SetInitialSettings()
		{
			// 0 means no forced height. GetBestQualitySettingForCard may set it to a target height
			// such as 1080 or 720 when the card calls for one.
			int resOverride = 0;
			QualityLevels initialQual = GetBestQualitySettingForCard(ref resOverride);

			// A kHella pick is lowered to kHigh when the window is 2560 or more pixels wide.
			if (initialQual == QualityLevels.kHella && Screen.width >= 2560)
			{
				initialQual = QualityLevels.kHigh;
			}

			SetQualityLevel(initialQual);

			// The resolution is only changed for presets up to kHigh or when a forced height
			// exists. A kHella pick without an override keeps the current resolution.
			if (initialQual <= QualityLevels.kHigh || resOverride != 0)
			{
				// Passed to Screen.SetResolution as its fullscreen flag. When false it also skips
				// snapping to a supported mode below.
				bool vertRes = true;
				int newWidth = Screen.currentResolution.width;
				int newHeight = Screen.currentResolution.height;

				if (resOverride != 0)
				{
					// Width is derived at 16:9 with integer division first, e.g. 1080 gives
					// (1080/9)*16 = 120*16 = 1920, and 720 gives 80*16 = 1280; a height not
					// divisible by 9 rounds the width down.
					newHeight = resOverride;
					newWidth = (resOverride / 9) * 16;
				}

				// kLow without a forced height is fixed at 1280x720 before the later clamps run.
				if (initialQual == QualityLevels.kLow && resOverride == 0)
				{
					newWidth = 1280;
					newHeight = 720;
				}

				// A portrait window (narrower than tall) goes windowed and skips the snap to
				// Screen.resolutions.
				if (Screen.width < Screen.height)
				{
					vertRes = false;
				}

				// When the display is narrower than the computed width, the current window width
				// is used instead.
				if (Display.main.systemWidth < newWidth)
				{
					newWidth = Screen.width;
				}

				// Ratios under 1.7 get a 16:10 height from the width, e.g. a 1920x1200 window
				// (1.6) with newWidth 1920 gives 1920*10/16 = 1200; a 16:9 window (about 1.78)
				// keeps the height.
				if ((float)Screen.width / (float)Screen.height < 1.7f)
				{
					// Things are way too blurry at 16x10
					newHeight = newWidth * 10 / 16;
				}


				// Pixel count used to rank the supported modes below.
				int targetRes = newWidth * newHeight;

				if (vertRes == true)
				{
					// Picks the supported mode with the most pixels not exceeding targetRes.
					// Because closestValue starts at 3,000,000, a mode must be within that many
					// pixels below the target to win; if none qualifies, entry 0 is used. Example:
					// target 1920*1080 = 2,073,600 with 1920x1080 and 2560x1440 listed gives
					// 2560x1440 a negative delta, so it is skipped, and 1920x1080 wins with delta
					// 0.
					int closestIndex = 0;
					int closestValue = 3000000;

					Resolution[] resolutions = Screen.resolutions;

					for (int i = 0; i < resolutions.Length; ++i)
					{
						int newRes = resolutions[i].width * resolutions[i].height;

						int delta = targetRes - newRes;
						if (delta < 0)
						{
							continue;
						}

						if (delta < closestValue)
						{
							closestValue = delta;
							closestIndex = i;
						}
					}

					newWidth = resolutions[closestIndex].width;
					newHeight = resolutions[closestIndex].height;
				}


				// vertRes is the fullscreen argument, so portrait windows end up windowed.
				Screen.SetResolution(newWidth, newHeight, vertRes);
			}

			// systemMemorySize is in megabytes. More than 3072 MB selects kMed textures, otherwise
			// kLow; both calls save the choice.
			if (SystemInfo.systemMemorySize > 3 * 1024)
			{
				SetTextureQuality((int)GraphicsQualitySettings.TextureQualitySetting.kMed);
			}
			else
			{
				SetTextureQuality((int)GraphicsQualitySettings.TextureQualitySetting.kLow);
			}
		}

		/// <summary>
		/// One row of s_vidCards. m_name is matched as a substring of the lowercased device name.
		/// m_resolution is -1 for the no-match row, 0 for a match with no forced height, or a
		/// forced height such as 1080 or 720.
		/// </summary>
		private struct VidCard
		{
			public string m_name;
			public int m_resolution;
			public QualityLevels m_qualityLevel;
			public VidCard(string name, int resolution, QualityLevels qualityLevel)
			{
				m_name = name;
				m_resolution = resolution;
				m_qualityLevel = qualityLevel;
			}
		}

		/// <summary>
		/// Scans s_vidCards in order, and the first match wins. The first pass uses a raw substring
		/// test. The second removes spaces from both sides, so "radeon rx480" matches "radeon rx
		/// 480" as "radeonrx480". Since the first hit is returned, a longer name must come before
		/// any name that is its prefix, such as "geforce gtx 1080 ti" before "geforce gtx 1080".
		/// With no hit it returns entry 0, whose resolution of -1 tells the caller to fall back to
		/// its own rules. The caller must pass a lowercased name, because the table entries are
		/// lowercase.
		/// </summary>
		private static VidCard FindVidCard(string cardName)
		{
			VidCard result = s_vidCards[0];
			for (int i = 0; i < s_vidCards.Length; ++i)
			{
				if (cardName.Contains(s_vidCards[i].m_name))
				{
					return s_vidCards[i];
				}
			}

			cardName = cardName.Replace(" ", string.Empty);

			for (int i = 0; i < s_vidCards.Length; ++i)
			{
				string newCard = s_vidCards[i].m_name.Replace(" ", string.Empty);
				if (cardName.Contains(newCard))
				{
					return s_vidCards[i];
				}
			}

			return result;
		}

		private static QualityLevels GetBestQualitySettingForCard(ref int resolutionOverride)
		{
			// Lowercased so it compares with the lowercase table entries and vendor words below.
			string cardName = SystemInfo.graphicsDeviceName.ToLowerInvariant();

			VidCard card = FindVidCard(cardName);
			// A table hit returns its stored level. A resolution of 0 writes 0 back, which the
			// caller treats as no forced height.
			if (card.m_resolution != -1)
			{
				resolutionOverride = card.m_resolution;
				return card.m_qualityLevel;
			}

			// Reported in megabytes, and compared with 5000 below.
			int graphicsMemory = SystemInfo.graphicsMemorySize;

			// Keeps the first whitespace-separated token that parses as an integer, e.g. "nvidia
			// geforce gtx 1660" gives 1660. TryParse writes 0 on each failure, so a name with no
			// numeric token leaves value at 0.
			int value = 0;
			string[] split = cardName.Split(' ');
			foreach (string s in split)
			{
				if (int.TryParse(s, out value))
				{
					break;
				}
			}

			// Checked before graphics memory, so an Intel name missing from the table is kLow
			// however much memory it reports.
			if (cardName.Contains("intel"))
			{
				return QualityLevels.kLow;
			}

			// Need when we're going to 1280X720
			bool above1280X720 = false;
			// Both flags test only the width of Screen.currentResolution: above1280X720 is width >
			// 1280 and above1920x1280 is width > 1920.
			bool above1920x1280 = false;

			if (Screen.currentResolution.width > 1280)
			{
				above1280X720 = true;
			}

			if (Screen.currentResolution.width > 1920)
			{
				above1920x1280 = true;
			}

			// 5000 MB or more gives kHella for any vendor not already returned above.
			if (graphicsMemory >= 5000)
			{
				return QualityLevels.kHella;
			}

			// The NVIDIA rules run in order and the first to return wins: the exact-number lists,
			// then titan, then non-gtx names, the Hella list, the 720p list, and last the numeric
			// thresholds. Example: "nvidia geforce gtx 1660" with 4096 MB misses the table and all
			// lists, contains "gtx", and 1660 > 1000 gives kHella.
			if (cardName.Contains("geforce") || cardName.Contains("nvidia")) //Nvidia cards.
			{
				// 720p
				for (int i = 0; i < s_nvidiaLowModels.Length; ++i)
				{
					// The low and medium lists are checked before every other NVIDIA rule, so a
					// number in them forces a 1080 height and decides the level.
					if (value == s_nvidiaLowModels[i])
					{
						resolutionOverride = 1080;
						return QualityLevels.kLow;
					}
				}

				// 1080 + 720
				for (int i = 0; i < s_nvidiaMediumModels.Length; ++i)
				{
					if (value == s_nvidiaMediumModels[i])
					{
						resolutionOverride = 1080;
						return QualityLevels.kMedium;
					}
				}

				// Titan
				if (cardName.Contains("titan"))
				{
					// Any name containing "titan" that reaches here is kHella, whatever its
					// number.
					return QualityLevels.kHella;
				}

				// none gtx
				if (!cardName.Contains("gtx"))
				{
					// Without "gtx" in the name, the remaining NVIDIA rules are skipped and the
					// result is kLow.
					return QualityLevels.kLow;
				}

				for (int i = 0; i < s_nvidiaHellaModels.Length; ++i)
				{
					// Listed numbers get kHella regardless of screen width.
					if (value == s_nvidiaHellaModels[i])
					{
						return QualityLevels.kHella;
					}
				}

				// 720p
				if (!above1280X720)
				{
					// Only at widths of 1280 or less do these numbers earn kHigh; wider screens
					// fall through to the thresholds.
					for (int i = 0; i < s_nvidiaHighAt720Models.Length; ++i)
					{
						if (value == s_nvidiaHighAt720Models[i])
						{
							return QualityLevels.kHigh;
						}
					}
				}

				// Thresholds on the parsed number: above 1000 is kHella, 701 to 1000 kHigh, 401 to
				// 700 kMedium, and anything else, including 0, is kLow.
				if (value > 1000)
				{
					return QualityLevels.kHella;
				}

				if (value > 700)
				{
					return QualityLevels.kHigh;
				}

				if (value > 400)
				{
					return QualityLevels.kMedium;
				}

				return QualityLevels.kLow;
			}

			// Same order as the NVIDIA branch: the exact-number lists come first, then the rx, r9
			// and r7 rules, with every other Radeon name ending at kLow.
			if (cardName.Contains("radeon")) // ATI cards.
			{
				// 720p
				for (int i = 0; i < s_radeonLowModels.Length; ++i)
				{
					if (value == s_radeonLowModels[i])
					{
						// A number in this list forces a 1080 height with kLow, ahead of every
						// later Radeon rule.
						resolutionOverride = 1080;
						return QualityLevels.kLow;
					}
				}

				// 1080 + 720
				for (int i = 0; i < s_radeonMediumModels.Length; ++i)
				{
					if (value == s_radeonMediumModels[i])
					{
						resolutionOverride = 1080;
						return QualityLevels.kMedium;
					}
				}

				// rx
				if (cardName.Contains("rx"))
				{
					// For "rx" names, a number above 460 is kHella, exactly 460 is kHella only at
					// widths of 1920 or less, and otherwise kHigh.
					if (value > 460)
					{
						return QualityLevels.kHella;
					}

					if (value == 460 && !above1920x1280)
					{
						return QualityLevels.kHella;
					}

					return QualityLevels.kHigh;
				}

				// r9
				if (cardName.Contains("r9"))
				{
					// For "r9" names, 200 or more is kHella, as is a name with no numeric token
					// (value 0); other numbers give kHigh.
					if (value >= 200 || value == 0)
					{
						return QualityLevels.kHella;
					}

					return QualityLevels.kHigh;
				}

				// r7
				if (cardName.Contains("r7"))
				{
					// For "r7" names, above 250 is kHigh, and exactly 250 is kHigh only at widths
					// of 1280 or less. Exactly 200 is kLow, and the rest get kMedium.
					if (value > 250)
					{
						return QualityLevels.kHigh;
					}

					if (value == 250 && !above1280X720)
					{
						return QualityLevels.kHigh;
					}

					if (value == 200)
					{
						return QualityLevels.kLow;
					}


					return QualityLevels.kMedium;
				}

				return QualityLevels.kLow;
			}

			// Did not find a recommended card
			return QualityLevels.kMedium;
		}


		private static bool CanSetVSync()
		{
			// True only when T_A6E913D1.Instance exists and its build target is kStandaloneGame.
			// SetVSync still stores its value when this is false, but does not change the frame
			// rate.
			if (T_A6E913D1.Instance != null &&
				T_A6E913D1.Instance.m_buildTarget == T_A6E913D1.eBuildTarget.kStandaloneGame)
			{
				return true;
			}

			return false;
		}

		private static bool CanSetResolution()
		{
			// Same test as CanSetVSync. It gates resolution and display-mode changes and the
			// resolution write in SaveSettings.
			if (T_A6E913D1.Instance != null &&
				T_A6E913D1.Instance.m_buildTarget == T_A6E913D1.eBuildTarget.kStandaloneGame)
			{
				return true;
			}

			return false;
		}

		// Advanced Video Settings Name
		public static void SetSetingsDesignation(string designation)
		{
			// Only stores the name string; nothing else reads it during ResetAllSettingsFromPrefs
			// except this same round trip.
			T_4374D5FF.WriteString(c_ADVANCED_VIDEO_SETTINGS_NAME_KEY, designation);
		}

		public static string GetSettingsDesignation()
		{
			return T_4374D5FF.ReadString(c_ADVANCED_VIDEO_SETTINGS_NAME_KEY, c_VideoSettingsNameDefault);
		}

		// Overall quality settings
		public static QualityLevels GetQualityLevel()
		{
			QualityLevels initialPref = QualityLevels.kHigh;
			// The stored float is cast straight to the enum. A value outside 0 to 4 yields an
			// unnamed level that SetQualityLevel's switch ignores.
			float initialValue = T_4374D5FF.ReadNumber(c_QUALITY_LEVEL_KEY, c_QualityLevelDefault);
			initialPref = (QualityLevels)initialValue;

			return initialPref;
		}

		public static void SetQualityLevel(QualityLevels level, bool save = true)
		{
			// Each preset sets AA, effects and shadow to the tier of the same name and turns VSync
			// on, except kLow, which turns it off. The component setters always save; save only
			// controls the overall level key. kCustom leaves components as they are.
			switch( level )
			{
				case QualityLevels.kLow:
				{
					SetFXAA((int)GraphicsQualitySettings.OnOffQualitySetting.kOff, true);
					SetEffectsQuality((int)GraphicsQualitySettings.QualitySetting.kLowest, true);
					SetShadowQuality((int)GraphicsQualitySettings.QualitySetting.kLowest, true);
					SetVSync((int)GraphicsQualitySettings.VSyncPref.kOff);
					break;
				}

				case QualityLevels.kMedium:
				{
					SetFXAA((int)GraphicsQualitySettings.OnOffQualitySetting.kLow, true);
					SetEffectsQuality((int)GraphicsQualitySettings.QualitySetting.kLow, true);
					SetShadowQuality((int)GraphicsQualitySettings.QualitySetting.kLow, true);
					SetVSync((int)GraphicsQualitySettings.VSyncPref.kOn);
					break;
				}

				case QualityLevels.kHigh:
				{
					SetFXAA((int)GraphicsQualitySettings.OnOffQualitySetting.kHigh, true);
					SetEffectsQuality((int)GraphicsQualitySettings.QualitySetting.kHigh, true);
					SetShadowQuality((int)GraphicsQualitySettings.QualitySetting.kHigh, true);
					SetVSync((int)GraphicsQualitySettings.VSyncPref.kOn);
					break;
				}

				case QualityLevels.kHella:
				{
					SetFXAA((int)GraphicsQualitySettings.OnOffQualitySetting.kHella, true);
					SetEffectsQuality((int)GraphicsQualitySettings.QualitySetting.kHella, true);
					SetShadowQuality((int)GraphicsQualitySettings.QualitySetting.kHella, true);
					SetVSync((int)GraphicsQualitySettings.VSyncPref.kOn);
					break;
				}

				case QualityLevels.kCustom:
				{
					break;
				}
			}

			if( save )
			{
				// Written as an int and read back as a float by GetQualityLevel.
				T_4374D5FF.WriteNumber(c_QUALITY_LEVEL_KEY, (int)level);
			}
		}

		public static QualityLevels CheckQualityLevel()
		{
			// Recognises a preset when AA, effects and shadow share one numeric tier and the frame
			// rate is capped at 60, then casts that tier to QualityLevels. This depends on these
			// enums numbering their tiers alike.
			if( GraphicsQualitySettings.s_imGraphicsSettings.aaQuality == (GraphicsQualitySettings.OnOffQualitySetting)GraphicsQualitySettings.s_imGraphicsSettings.fxQuality &&
				GraphicsQualitySettings.s_imGraphicsSettings.fxQuality == GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality &&
				GetActiveVSyncCount() == 1 )
			{
				return (QualityLevels)GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality;
			}

			// kLow is matched separately because its preset turns VSync off: AA off, effects and
			// shadows at kLowest, and no 30 or 60 cap.
			if( GraphicsQualitySettings.s_imGraphicsSettings.aaQuality == GraphicsQualitySettings.OnOffQualitySetting.kOff &&
				GraphicsQualitySettings.s_imGraphicsSettings.fxQuality == GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality &&
				GraphicsQualitySettings.s_imGraphicsSettings.fxQuality == GraphicsQualitySettings.QualitySetting.kLowest &&
				GetActiveVSyncCount() == 0 )
			{
				return QualityLevels.kLow;
			}

			// Any other mix, such as high shadows with low effects, is reported as custom.
			return QualityLevels.kCustom;
		}

		// Resolution
		private static string GetScreenResolutionString()
		{
			// Uses the window size, not the monitor's, in the same "WxH" form that ParseResolution
			// reads.
			return Screen.width + "X" + Screen.height;
		}

		private static Resolution GetScreenResolution()
		{
			// Only width and height are filled; other Resolution fields keep their defaults.
			Resolution res = new Resolution();
			res.width = Screen.width;
			res.height = Screen.height;
			return res;
		}

		private static string ResolutionToString(Resolution resolution)
		{
			return resolution.width + "X" + resolution.height;
		}

		private static Resolution ParseResolution(string resolution)
		{
			Resolution result;
			result = new Resolution();
			char[] separators = {'X'};
			// Upper-casing lets "1920x1080" parse as well. Example: "1920X1080" gives 1920 by
			// 1080, while "1920" (one part) or "axb" (not numbers) gives 640 by 480.
			string[] nums = resolution.ToUpper().Split(separators);

			if (nums.Length == 2)
			{
				int width, height;
				bool Ws = int.TryParse(nums[0], out width);
				bool Hs = int.TryParse(nums[1], out height);

				if (Ws && Hs)
				{
					result.width = width;
					result.height = height;
				}
				else
				{
					result.height = 480;
					result.width = 640;
				}
			}
			else
			{
				result.height = 480;
				result.width = 640;
			}

			return result;
		}

		public static Resolution GetIdolPrefResolution()
		{
			// Returns the stored resolution only; nothing is applied to the screen.
			return ParseResolution(T_4374D5FF.ReadString(c_SCREEN_RESOLUTION, c_ScreenResolutionDefault));
		}

		public static int GetIdolPrefDisplayMode()
		{
			return (int)T_4374D5FF.ReadNumber(c_DISPLAY_MODE, c_DisplayModeDefault);
		}

		public static Resolution GetCurrentScreenResolution()
		{
			return GetScreenResolution();
		}

		public static string GetCurrentScreenResolutionAsString()
		{
			return ResolutionToString(GetCurrentScreenResolution());
		}

		public static void SetScreenResolution(Resolution resolution, bool save = true)
		{
			if (CanSetResolution())
			{
				// Keeps the current fullscreen state. When resolution changes aren't allowed,
				// nothing is applied or saved.
				bool fs = Screen.fullScreen;
				Screen.SetResolution(resolution.width, resolution.height, fs);

				if (save)
				{
					T_4374D5FF.WriteString(c_SCREEN_RESOLUTION, ResolutionToString(resolution));
				}
			}
		}

		public static int GetDisplayMode()
		{
			// 0 is fullscreen and 1 is windowed, matching c_DisplayModeDefault.
			return Screen.fullScreen ? 0 : 1;
		}

		public static void SetDisplayMode(int mode, bool save = true)
		{
			if (CanSetResolution())
			{
				// Only 0 selects fullscreen; any other value goes windowed, but the value is
				// stored as given.
				Screen.fullScreen = (mode == 0) ? true : false;

				if (save)
				{
					T_4374D5FF.WriteNumber(c_DISPLAY_MODE, mode);
				}
			}
		}

		// VSYNYC
		public static int GetVSync()
		{
			int vsync = (int)T_4374D5FF.ReadNumber(c_VSYNC, c_VSyncDefault);
			return vsync;
		}

		public static void SetVSync(int value, bool save = true)
		{
			// The frame rate changes only when allowed, but the value is stored whenever save is
			// true.
			if (CanSetVSync())
			{
				SetVSyncNow(value);
			}

			if (save)
			{
				T_4374D5FF.WriteNumber(c_VSYNC, value);
			}
		}

		public static void SetVSyncNow(int value)
		{
			// With vSyncCount at 0, Unity follows targetFrameRate instead of the display's sync. 0
			// maps to -1 (the platform default), 1 to 60 and 2 to 30; any other value leaves the
			// current target unchanged.
			QualitySettings.vSyncCount = 0;

			if (value == 0)
			{
				Application.targetFrameRate = -1;
			}
			else if (value == 1)
			{
				Application.targetFrameRate = 60;
			}
			else if (value == 2)
			{
				Application.targetFrameRate = 30;
			}
		}

		public static int GetActiveVSyncCount()
		{
			// Reads the live target frame rate back into the 0, 1 and 2 codes: 60 gives 1, 30
			// gives 2, and any other rate gives 0.
			if (Application.targetFrameRate == 60)
			{
				return 1;
			}
			else if (Application.targetFrameRate == 30)
			{
				return 2;
			}

			return 0;
		}

		// FXAA
		public static int GetFXAA()
		{
			return (int)T_4374D5FF.ReadNumber( c_FXAA_KEY, c_FXAADefault );
		}

		public static void SetFXAA(int quality, bool save = true)
		{
			// Written into the shared GraphicsQualitySettings.s_imGraphicsSettings, which
			// CheckQualityLevel and SaveSettings read back.
			GraphicsQualitySettings.s_imGraphicsSettings.aaQuality = (GraphicsQualitySettings.OnOffQualitySetting)quality;

			if (save)
			{
				T_4374D5FF.WriteNumber( c_FXAA_KEY, quality );
			}
		}

		// Texture Quality
		public static int GetTextureQuality()
		{
			return (int)T_4374D5FF.ReadNumber(c_TEXTURE_QUALITY_KEY, c_TextureQualityDefault);
		}

		public static void SetTextureQuality(int quality, bool save = true)
		{
			// Texture quality is not considered by CheckQualityLevel, so changing it never moves
			// the overall preset.
			GraphicsQualitySettings.s_imGraphicsSettings.m_textureQuality = quality;

			if (save)
			{
				T_4374D5FF.WriteNumber(c_TEXTURE_QUALITY_KEY, quality);
			}
		}

		// Effects Quality
		public static int GetEffectsQuality()
		{
			return (int)T_4374D5FF.ReadNumber(c_EFFECTS_QUALITY_KEY, c_EffectsQualityDefault);
		}

		public static void SetEffectsQuality(int quality, bool save = true)
		{
			// Cast to the QualitySetting enum; CheckQualityLevel compares it with the shadow tier
			// to detect a preset.
			GraphicsQualitySettings.s_imGraphicsSettings.fxQuality = (GraphicsQualitySettings.QualitySetting)quality;

			if (save)
			{
				T_4374D5FF.WriteNumber(c_EFFECTS_QUALITY_KEY, quality);
			}
		}

		// Shadow Quality
		public static int GetShadowQuality()
		{
			return (int)T_4374D5FF.ReadNumber(c_SHADOW_QUALITY_KEY, c_ShadowQualityDefault);
		}

		public static void SetShadowQuality(int quality, bool save = true)
		{
			GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality = (GraphicsQualitySettings.QualitySetting)quality;

			if (save)
			{
				T_4374D5FF.WriteNumber(c_SHADOW_QUALITY_KEY, quality);
			}
		}

		// Save Prefs
		public static void SaveSettings()
		{
			// The level is recomputed from the live component values, not copied from the stored
			// key.
			T_4374D5FF.WriteNumber(c_QUALITY_LEVEL_KEY, (int)CheckQualityLevel());
			if (CanSetResolution())
			{
				// The window size is stored only when resolution changes are allowed.
				T_4374D5FF.WriteString(c_SCREEN_RESOLUTION, GetScreenResolutionString());
			}
			if (Screen.fullScreen)
			{
				// Written using GraphicsQualitySettings.DisplayMode values, while SetDisplayMode
				// treats 0 as fullscreen.
				T_4374D5FF.WriteNumber(c_DISPLAY_MODE, (int)GraphicsQualitySettings.DisplayMode.kFullScreen);
			}
			else
			{
				T_4374D5FF.WriteNumber(c_DISPLAY_MODE, (int)GraphicsQualitySettings.DisplayMode.kWindowed);
			}

			if (CanSetVSync())
			{
				// Stores the code for the live frame-rate cap, not the last value passed to
				// SetVSync.
				T_4374D5FF.WriteNumber(c_VSYNC, GetActiveVSyncCount());
			}

			T_4374D5FF.WriteNumber(c_FXAA_KEY, (int)GraphicsQualitySettings.s_imGraphicsSettings.aaQuality);
			T_4374D5FF.WriteNumber(c_EFFECTS_QUALITY_KEY, (int)GraphicsQualitySettings.s_imGraphicsSettings.fxQuality);
			T_4374D5FF.WriteNumber(c_SHADOW_QUALITY_KEY, (int)GraphicsQualitySettings.s_imGraphicsSettings.shadowQuality);
			// Commits the writes above. Texture quality and the settings name are not rewritten
			// here; their own setters store them.
			T_4374D5FF.Save();
		}

		/// <summary>
		/// Entry 0 is the no-match fallback returned by FindVidCard. Rows are scanned top to bottom
		/// and the first substring hit wins, so the order of rows decides which entry a device name
		/// resolves to.
		/// </summary>
		private static VidCard[] s_vidCards = new VidCard[]
		{
			new VidCard("unmatched", -1, QualityLevels.kLow),

			new VidCard("nvidia titan xp", 0, QualityLevels.kHella),

			new VidCard("geforce gtx 1080 ti", 0, QualityLevels.kHella),

			new VidCard("nvidia titan x", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 1080", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 980 ti", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 1070", 0, QualityLevels.kHella),
			new VidCard("geforce gtx titan x", 0, QualityLevels.kHella),
			new VidCard("radeon vega frontier edition", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 980", 0, QualityLevels.kHella),
			new VidCard("radeon pro duo", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 780 ti", 0, QualityLevels.kHella),

			new VidCard("geforce gtx 1060", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx titan black", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 970", 0, QualityLevels.kHella),
			new VidCard("radeon r9 390x", 0, QualityLevels.kHella),
			new VidCard("radeon r9 fury", 0, QualityLevels.kHella),
			new VidCard("radeon r9 furyx", 0, QualityLevels.kHella),
			new VidCard("radeon rx 480", 0, QualityLevels.kHella),
			new VidCard("geforce gtx 780", 0, QualityLevels.kHella),
			new VidCard("radeon r9 390", 0, QualityLevels.kHella),
			new VidCard("geforce gtx titan", 0, QualityLevels.kHella),
			new VidCard("radeon rx 580", 0, QualityLevels.kHella),
			new VidCard("geforce gtx titan z", 0, QualityLevels.kHella),
			new VidCard("radeon r9 295x2", 0, QualityLevels.kHella),
			new VidCard("radeon rx 470", 0, QualityLevels.kHella),
			new VidCard("radeon r9 290x", 0, QualityLevels.kHella),
			new VidCard("radeon r9 390x", 0, QualityLevels.kHella),
			new VidCard("radeon rx 570", 0, QualityLevels.kHella),
			new VidCard("radeon r9 290", 0, QualityLevels.kHella),
			new VidCard("radeon r9 390", 0, QualityLevels.kHella),

			new VidCard("geforce gtx 770", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 380", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 380x", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 280x", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 960", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 m395x", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 1050 ti", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 980m", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 680", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 285", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 380", 1080, QualityLevels.kHella),
			new VidCard("radeon hd 7990", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 670", 1080, QualityLevels.kHella),
			new VidCard("geforce gtx 690", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 280", 1080, QualityLevels.kHella),
			new VidCard("radeon hd 7970", 1080, QualityLevels.kHella),
			new VidCard("radeon r9 280x", 1080, QualityLevels.kHella),

		// 720p or 1080p
		new VidCard("geforce gtx 950", 1080, QualityLevels.kHigh),
		new VidCard("radeon r9 m395", 1080, QualityLevels.kHigh),
		new VidCard("radeon r9 m295x", 1080, QualityLevels.kHigh),
		new VidCard("geforce gtx 760 ti", 1080, QualityLevels.kHigh),
		new VidCard( "geforce gtx 580", 1080, QualityLevels.kHigh ),
		new VidCard("geforce gtx 760", 1080, QualityLevels.kHigh),
		new VidCard("radeon rx 560", 1080, QualityLevels.kHigh),
		new VidCard("radeon hd 7950 / r9 280", 1080, QualityLevels.kHigh),
		new VidCard("radeon hd 8990", 1080, QualityLevels.kHigh),
		new VidCard("radeon r9 370", 1080, QualityLevels.kHigh),
		new VidCard("geforce gtx 660 ti", 1080, QualityLevels.kHigh),
		new VidCard("radeon r9 270x", 1080, QualityLevels.kHigh),
		new VidCard("radeon hd 7870 xt", 1080, QualityLevels.kHigh),
		new VidCard("geforce gtx 1050", 1080, QualityLevels.kHigh),
		new VidCard( "geforce gtx 570", 1080, QualityLevels.kHigh ),
		new VidCard("geforce gtx 680mx", 1080, QualityLevels.kHigh),
		new VidCard("geforce gtx 480" , 1080, QualityLevels.kHigh ),
		new VidCard("radeon hd 7870", 1080, QualityLevels.kHigh),
		new VidCard("radeon rx 460" , 1080, QualityLevels.kHigh ),

		new VidCard("radeon r9 270", 1080, QualityLevels.kMedium),

			new VidCard("radeon r7 370", 1080, QualityLevels.kMedium),
			new VidCard( "geforce gtx 590", 1080, QualityLevels.kMedium ),
			new VidCard("radeon r9 m290x", 1080, QualityLevels.kMedium),
			new VidCard( "geforce gtx 660", 1080, QualityLevels.kMedium ),
			new VidCard("radeon r9 m390x", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 970m", 1080, QualityLevels.kMedium),
			new VidCard( "geforce gtx 780m", 1080, QualityLevels.kMedium ),
			new VidCard("radeon hd 8970m", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 7850", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 7970m", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 750 ti", 1080, QualityLevels.kMedium),
			new VidCard("radeon rx 550", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 470", 1080, QualityLevels.kMedium),
			new VidCard("radeon r9 m470x", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 880m", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 560 ti", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 650 ti boost", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 6970", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 680m", 1080, QualityLevels.kMedium),
			new VidCard( "geforce gtx 750", 1080, QualityLevels.kMedium ),
			new VidCard("radeon r7 360", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 6950", 1080, QualityLevels.kMedium),
			new VidCard("radeon r7 260x", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 560", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 8950", 1080, QualityLevels.kMedium),
			new VidCard("radeon r9 m380", 1080, QualityLevels.kMedium),
			new VidCard("radeon r9 360", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 7790", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 965m", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 465", 1080, QualityLevels.kMedium),
			new VidCard("radeon r7 260", 1080, QualityLevels.kMedium),
			new VidCard( "radeon hd 6990", 1080, QualityLevels.kMedium ),
			new VidCard("geforce gtx 650 ti", 1080, QualityLevels.kMedium),
			new VidCard( "geforce gtx 460", 1080, QualityLevels.kMedium ),
			new VidCard( "geforce gtx 770m", 1080, QualityLevels.kMedium ),
			new VidCard("radeon hd 5870", 1080, QualityLevels.kMedium),
			new VidCard( "radeon hd 5970", 1080, QualityLevels.kMedium ),
			new VidCard( "radeon hd 6870", 1080, QualityLevels.kMedium ),
			new VidCard("geforce gtx 460 v2", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 675mx", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 485m", 1080, QualityLevels.kMedium),
			new VidCard("radeon r9 m375x", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 870m", 1080, QualityLevels.kMedium),
			new VidCard("geforce gt 1030", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 580m", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 5850", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 6850", 1080, QualityLevels.kMedium),
			new VidCard("radeon r9 350", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 460 se", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 560 se", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 7770", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 555", 1080, QualityLevels.kMedium),
			new VidCard("geforce gtx 745", 1080, QualityLevels.kMedium),
			new VidCard("radeon r7 450", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 5830", 1080, QualityLevels.kMedium),
			new VidCard("radeon hd 6700 series", 1080, QualityLevels.kMedium),
			new VidCard("intel iris pro p580", 1080, QualityLevels.kMedium),

		// 720p Only
		new VidCard("geforce gtx 550 ti", 720, QualityLevels.kLow),
		new VidCard("radeon hd 5700 series", 720, QualityLevels.kLow),
		};

		/// <summary>
		/// Compared by equality with the first numeric token of the device name, and only in the
		/// NVIDIA branch after the table lookup misses.
		/// </summary>
		private static int[] s_nvidiaHellaModels =
		{
			980,
			690,
			780,

		};

		/// <summary>
		/// Only used when the screen is 1280 or less wide, and after the low, medium and Hella
		/// checks.
		/// </summary>
		private static int[] s_nvidiaHighAt720Models =
		{
			650,
		};
		/// <summary>
		/// Checked first in the NVIDIA branch, so a number here overrides every other NVIDIA list.
		/// </summary>
		private static int[] s_nvidiaLowModels =
		{
			650,
		};

		/// <summary>
		/// A match forces a 1080 height with kMedium.
		/// </summary>
		private static int[] s_nvidiaMediumModels =
		{
			660,
			1050,
		};

		/// <summary>
		/// Checked first in the Radeon branch, ahead of the rx, r9 and r7 rules.
		/// </summary>
		private static int[] s_radeonLowModels =
		{
			250,
			6770
		};

		/// <summary>
		/// Checked before the rx, r9 and r7 rules, so a matching number returns kMedium with a 1080
		/// height ahead of them.
		/// </summary>
		private static int[] s_radeonMediumModels =
		{
			460,
		};
	}

	public class Audio
	{
		public const string c_MASTER_VOLUME = "MASTER_VOLUME";
		public const string c_MUSIC_VOLUME = "MUSIC_VOLUME";
		public const string c_VOICES_VOLUME = "VOICES_VOLUME";
		public const string c_SFX_VOLUME = "SFX_VOLUME";

		public const float c_MasterVolumeDefault = 1.0f;
		public const float c_MusicVolumeDefault = 1.0f;
		public const float c_VoicesVolumeDefault = 1.0f;
		public const float c_SFXVolumeDefault = 1.0f;

		public static void ResetAllSettingsFromPrefs()
		{
			// Re-applies each stored volume; the setters also write the same values back.
			SetMasterVolume(GetMasterVolume());
			SetMusicVolume(GetMusicVolume());
			SetVoicesVolume(GetVoicesVolume());
			SetSFXVolume(GetSFXVolume());
		}

		public static float GetMasterVolume()
		{
			return T_4374D5FF.ReadNumber(c_MASTER_VOLUME, c_MasterVolumeDefault);
		}

		public static void SetMasterVolume(float value)
		{
			// The manager may be absent; the value is still stored, so the next reset applies it.
			if (CriAudioManager.Singleton != null)
			{
				CriAudioManager.Singleton.masterVolume = value;
			}

			T_4374D5FF.WriteNumber(c_MASTER_VOLUME, value);
		}

		public static float GetMusicVolume()
		{
			return T_4374D5FF.ReadNumber(c_MUSIC_VOLUME, c_MusicVolumeDefault);
		}

		public static void SetMusicVolume(float value)
		{
			if (CriAudioManager.Singleton != null)
			{
				CriAudioManager.Singleton.MusicVolume = value;
			}

			T_4374D5FF.WriteNumber(c_MUSIC_VOLUME, value);
		}

		public static float GetVoicesVolume()
		{
			return T_4374D5FF.ReadNumber(c_VOICES_VOLUME, c_VoicesVolumeDefault);
		}

		public static void SetVoicesVolume(float value)
		{
			if (CriAudioManager.Singleton != null)
			{
				CriAudioManager.Singleton.VoicesVolume = value;
			}

			T_4374D5FF.WriteNumber(c_VOICES_VOLUME, value);
		}

		public static float GetSFXVolume()
		{
			return T_4374D5FF.ReadNumber(c_SFX_VOLUME, c_SFXVolumeDefault);
		}

		public static void SetSFXVolume(float value)
		{
			if (CriAudioManager.Singleton != null)
			{
				CriAudioManager.Singleton.SFXVolume = value;
			}

			T_4374D5FF.WriteNumber(c_SFX_VOLUME, value);
		}
	}

	public class Controls
	{
		public const string c_USE_VIBRATION = "USE_VIBRATION";
		public const string c_INVERT_X = "INVERT_X";
		public const string c_INVERT_Y = "INVERT_Y";
		public const string c_LOOK_SENSITIVITY = "LOOK_SENSITIVITY";

		public const float c_vibrationDefault = 1.0f;
		public const float c_invertXDefault = 0.0f;
		public const float c_invertYDefault = 0.0f;
		public const float c_lookSensitivityDefault = 0.97f;

		// Reset Functions
		public static void ResetAllSettingsFromPrefs()
		{
			// Re-applies each stored control option through its setter, which also writes it back.
			SetVibration(GetVibration());
			SetInvertX(GetInvertX());
			SetInvertY(GetInvertY());
			SetLookSensitivity(GetLookSensitivity());
		}

		public static int GetVibration()
		{
			return (int)T_4374D5FF.ReadNumber(c_USE_VIBRATION, c_vibrationDefault);
		}

		public static void SetVibration(int value)
		{
			//check idol instance for null :)
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_rumbleManager != null)
			{
				// 0 disables rumble and any other value enables it.
				T_A6E913D1.Instance.m_rumbleManager.Disable = (value == 0) ? true : false;
			}

			T_4374D5FF.WriteNumber(c_USE_VIBRATION, value);
		}

		public static int GetInvertX()
		{
			int invertX = (int)T_4374D5FF.ReadNumber(c_INVERT_X, c_invertXDefault);
			return invertX;
		}

		public static void SetInvertX(int value)
		{
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_followCamera != null)
			{
				// Only 0 and 1 change the camera; other values are stored but not applied.
				if (value == 0)
				{
					T_A6E913D1.Instance.m_followCamera.m_invertX = false;
				}
				else if (value == 1)
				{
					T_A6E913D1.Instance.m_followCamera.m_invertX = true;
				}
			}

			T_4374D5FF.WriteNumber(c_INVERT_X, value);
		}

		public static int GetInvertY()
		{
			// Uses a literal 0, the same value as c_invertYDefault.
			int invertY = (int)T_4374D5FF.ReadNumber(c_INVERT_Y, 0);
			return invertY;
		}

		public static void SetInvertY(int value)
		{
			//check idol instance for null :)
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_followCamera != null)
			{
				if (value == 0)
				{
					T_A6E913D1.Instance.m_followCamera.m_invertY = false;
				}
				else if (value == 1)
				{
					T_A6E913D1.Instance.m_followCamera.m_invertY = true;
				}
			}

			T_4374D5FF.WriteNumber(c_INVERT_Y, value);
		}

		public static float GetLookSensitivity()
		{
			float looksens = T_4374D5FF.ReadNumber(c_LOOK_SENSITIVITY, c_lookSensitivityDefault);
			return looksens;
		}

		public static void SetLookSensitivity(float value)
		{
			//check idol instance for null :)
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_followCamera != null)
			{
				// Applied only when the follow camera exists; the value is stored either way.
				T_A6E913D1.Instance.m_followCamera.m_OptionSensitivity = value;
			}

			T_4374D5FF.WriteNumber(c_LOOK_SENSITIVITY, value);
		}

	}

	public class Game
	{
		public const string c_PLAYER_PREF_SCREEN_SCALE = "Player_ScreenScale";

		public const float c_ScreenSizeDefault = 1.0f;

		// Reset Functions
		public static void ResetAllSettingsFromPrefs()
		{
			SetScale(GetScale() );
		}

		public static float GetScale()
		{
			float result = T_4374D5FF.ReadNumber(c_PLAYER_PREF_SCREEN_SCALE, c_ScreenSizeDefault);

			return result;
		}

		public static void SetScale( float value )
		{
			// The instance may be missing; the scale is still stored for the next reset.
			if (CameraAspectRatio.s_instance != null)
			{
				CameraAspectRatio.s_instance.setClippingVariance(value);
			}

			T_4374D5FF.WriteNumber(c_PLAYER_PREF_SCREEN_SCALE, value);
		}
	}

	public class Universal
	{
		public const string c_BRIGHTNESS_KEY = "BrightnessAdjust";
		// Game Brightness Adjustemtn
		public const float c_brightnessDefault = 1.0f;

		// Reset Functions
		public static void ResetAllSettingsFromPrefs()
		{
			SetBrightness(GetBrightness());
		}

		public static float GetBrightness()
		{
			float result = T_4374D5FF.ReadNumber(c_BRIGHTNESS_KEY, c_brightnessDefault);

			return result;
		}

		public static void SetBrightness(float value)
		{
			// Applied through T_421B9CDF on every call, with no check for a live camera here.
			T_421B9CDF.SetMainCameraCCBrightness(value);
			T_4374D5FF.WriteNumber(c_BRIGHTNESS_KEY, value);
		}
	}

	// Read/Write Subtitle Settings
	public class Subtitles
	{
		public const string c_subtitleName = "SubtitleToggle";
		public const string c_subtitleSizeName = "SubtitleSize";
		public const string c_subtitleOverlayName = "SubtitleOverlay";

		public const float c_subtitlesToggledDefault = 1.0f;
		public const float c_subtitleSizeDefault = 0.0f;
		public const float c_subtitleOverlayDefault = 0.0f;    // For some reason integers didn't work for this pref

		public static void ResetAllSettingsFromPrefs()
		{
			SetSubtitlesToggled(GetSubtitlesToggled());
			SetSubtitleSize(GetSubtitleSize());
			SetSubtitleOverlayToggled(GetSubtitleOverlayToggled());
		}

		public static int GetSubtitlesToggled()
		{
			return (int)T_4374D5FF.ReadNumber(c_subtitleName, c_subtitlesToggledDefault);
		}

		public static void SetSubtitlesToggled(int value)
		{
			// Only 1 shows subtitles; any other value hides them.
			T_2F0DA2D9.ShowSubtitles = (value == 1) ? true : false;
			T_4374D5FF.WriteNumber(c_subtitleName, value);
		}

		public static int GetSubtitleSize()
		{
			int size = (int)T_4374D5FF.ReadNumber(c_subtitleSizeName, c_subtitleSizeDefault);

			return size;
		}

		public static void SetSubtitleSize(int value)
		{
			// The int is cast straight to the subtitle size enum.
			T_2F0DA2D9.SubtitleSize = (T_2F0DA2D9.eSubtitleSize)value;
			T_4374D5FF.WriteNumber(c_subtitleSizeName, value);
		}

		public static int GetSubtitleOverlayToggled()
		{
			return (int)T_4374D5FF.ReadNumber(c_subtitleOverlayName, c_subtitleOverlayDefault);
		}

		public static void SetSubtitleOverlayToggled(int value)
		{
			// Only 1 turns the overlay on.
			T_2F0DA2D9.ShowSubtitleOverlay = (value == 1) ? true : false;
			T_4374D5FF.WriteNumber(c_subtitleOverlayName, value);
		}
	}

	// Read/Write Keyboard Settings
	public class KeyBindings
	{
		public const string c_FORWARD = "KeyBind_Forward";
		public const string c_LEFT = "KeyBind_Left";
		public const string c_RIGHT = "KeyBind_Right";
		public const string c_BACK = "KeyBind_Back";
		public const string c_JOG = "KeyBind_Jog";
		public const string c_SKIP_CUTSCENE = "KeyBind_SkipCutscene";
		public const string c_OPEN_OBJECTIVE = "KeyBind_CheckReminder";
		public const string c_OPEN_JOURNAL = "KeyBind_Journal";
		public const string c_INTERACT = "KeyBind_Interact";

		/// <summary>
		/// The getters below pass these same eGameInput values as literals, so the two must be kept
		/// in step.
		/// </summary>
		public const eGameInput c_ForwardInput = eGameInput.kMovementYPositive;
		public const eGameInput c_LeftInput = eGameInput.kMovementXNegative;
		public const eGameInput c_RightInput = eGameInput.kMovementXPositive;
		public const eGameInput c_BackInput = eGameInput.kMovementYNegative;
		public const eGameInput c_JogInput = eGameInput.kJog;
		public const eGameInput c_SkipCutsceneInput = eGameInput.kSkipCutscene;
		public const eGameInput c_OpenObjectiveReminderInput = eGameInput.kCheckObjective;
		public const eGameInput c_OpenJournalInput = eGameInput.kOpenJournal;
		public const eGameInput c_InteractInput = eGameInput.kInteract;

		/// <summary>
		/// Bindings are stored as comma-separated integer UnityEngine.KeyCode values; each default
		/// holds a single key.
		/// </summary>
		public const string c_ForwardDefault = "119"; // W
		public const string c_LeftDefault = "97";     // A
		public const string c_RightDefault = "100";   // D
		public const string c_BackDefault = "115";    // S
		public const string c_JogDefault = "304";     // Left Shift
		public const string c_SkipCutsceneDefault = "32";// Space
		public const string c_CheckObjectiveReminder = "324"; // Right-Mouse
		public const string c_OpenJournalDefault = "9"; // Tab
		public const string c_InteractDefault = "323";  // Left-Mouse

		public static void ResetAllSettingsFromPrefs()
		{
			SetForward(GetForward());
			SetLeft(GetLeft());
			SetRight(GetRight());
			SetBack(GetBack());
			SetJog(GetJog());
			SetSkipCutscene(GetSkipCutscene());
			SetCheckReminder(GetCheckReminder());
			SetOpenJournal(GetOpenJournal());
			SetInteract(GetInteract());
			// Runs after all nine bindings have been applied.
			T_55D727DD.Refresh();
		}

		/// <summary>
		/// Joins the key codes with commas, e.g. KeyCodes 119 and 273 give "119,273". A null
		/// binding or an empty key list gives "".
		/// </summary>
		static string KeyBindingToString(T_9005A419 binding)
		{
			string result = string.Empty;

			int intTemp = 0;
			// Writes every key except the last, each followed by a comma, so the string never ends
			// with a comma.
			for (int i = 0; binding != null && i < binding.m_key.Count - 1; ++i)
			{
				intTemp = (int)binding.m_key[ i ];
				result += intTemp.ToString() + ",";
			}

			if (binding != null && binding.m_key.Count >= 1)
			{
				intTemp = (int)binding.m_key[binding.m_key.Count - 1];
				result += intTemp.ToString();
			}

			return result;
		}

		private static T_9005A419 ParseKeyBinding(eGameInput input, string value)
		{
			// Example: "119,273" gives KeyCodes 119 and 273. Tokens that fail to parse are
			// skipped, and "" splits to one empty token, so it yields an empty key list.
			string[] intPref = value.Split(',');

			int keycode = 0;
			System.Collections.Generic.List<UnityEngine.KeyCode> intKey = new System.Collections.Generic.List<UnityEngine.KeyCode>();
			for (int i = 0; i < intPref.Length; ++i)
			{
				bool valid = int.TryParse(intPref[i], out keycode);
				if (valid)
				{
					intKey.Add((UnityEngine.KeyCode)keycode);
				}
			}


			T_9005A419 result = null;

			// Without the instance or its input manager the result is null, and the paired setter
			// then stores "".
			if (T_A6E913D1.Instance != null && T_A6E913D1.Instance.m_inputManager != null)
			{
				result = T_A6E913D1.Instance.m_inputManager.GetKeyBinding(input);
				if (result != null)
				{
					// Replaces the keys on the input manager's own binding object, so the returned
					// value is that live binding.
					result.m_key = intKey;
				}
			}

			return result;
		}

		private static void ApplyKeyBinding(T_9005A419 binding)
		{
			// A null binding leaves the live bindings unchanged.
			if (binding == null)
			{
				return;
			}

			if (T_A6E913D1.Instance != null)
			{
				// Re-registers the binding under its own m_input value.
				T_A6E913D1.Instance.m_inputManager.SetNewKeyBinding(binding.m_input, binding);
			}
		}

		public static T_9005A419 GetForward()
		{
			return ParseKeyBinding(eGameInput.kMovementYPositive, T_4374D5FF.ReadString(c_FORWARD, c_ForwardDefault));
		}

		public static void SetForward(T_9005A419 binding)
		{
			// The string is built before applying and is written even when the binding is null,
			// storing "".
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_FORWARD, temp);
		}

		public static T_9005A419 GetLeft()
		{
			return ParseKeyBinding(eGameInput.kMovementXNegative, T_4374D5FF.ReadString(c_LEFT, c_LeftDefault));
		}

		public static void SetLeft(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_LEFT, temp);
		}

		public static T_9005A419 GetRight()
		{
			return ParseKeyBinding(eGameInput.kMovementXPositive, T_4374D5FF.ReadString(c_RIGHT, c_RightDefault));
		}

		public static void SetRight(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_RIGHT, temp);
		}

		public static T_9005A419 GetBack()
		{
			return ParseKeyBinding(eGameInput.kMovementYNegative, T_4374D5FF.ReadString(c_BACK, c_BackDefault));
		}

		public static void SetBack(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_BACK, temp);
		}

		public static T_9005A419 GetJog()
		{
			return ParseKeyBinding(eGameInput.kJog, T_4374D5FF.ReadString(c_JOG, c_JogDefault));
		}

		public static void SetJog(T_9005A419 binding)
		{

			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_JOG, temp);
		}

		public static T_9005A419 GetSkipCutscene()
		{
			return ParseKeyBinding(eGameInput.kSkipCutscene, T_4374D5FF.ReadString(c_SKIP_CUTSCENE, c_SkipCutsceneDefault));
		}

		public static void SetSkipCutscene(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_SKIP_CUTSCENE, temp);
		}

		public static T_9005A419 GetCheckReminder()
		{
			return ParseKeyBinding(eGameInput.kCheckObjective, T_4374D5FF.ReadString(c_OPEN_OBJECTIVE, c_CheckObjectiveReminder));
		}

		public static void SetCheckReminder(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_OPEN_OBJECTIVE, temp);
		}

		public static T_9005A419 GetOpenJournal()
		{
			return ParseKeyBinding(eGameInput.kOpenJournal, T_4374D5FF.ReadString(c_OPEN_JOURNAL, c_OpenJournalDefault));
		}

		public static void SetOpenJournal(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_OPEN_JOURNAL, temp);
		}

		public static T_9005A419 GetInteract()
		{
			return ParseKeyBinding(eGameInput.kInteract, T_4374D5FF.ReadString(c_INTERACT, c_InteractDefault));
		}

		public static void SetInteract(T_9005A419 binding)
		{
			string temp = KeyBindingToString(binding);
			ApplyKeyBinding(binding);
			T_4374D5FF.WriteString(c_INTERACT, temp);
		}
	}


	public class EyeTracking
	{
		// Tobii Specific Settings
		public const string c_EYETRACKINGENABLED_KEY = "TobiiEyetrackingEnabled";
		public const string c_EVIEWENABLED_KEY = "TobiiEViewEnabled";
		public const string c_WORLDINTERACTENABLED_KEY = "TobiiWorldInteractionEnabled";
		public const string c_JOURNALINTERACTENABLED_KEY = "TobiiJournalInteractionEnabled";
		public const string c_HEADVIEWSENSITIVITY_KEY = "TobiiHeadViewSensitivity";
		public const string c_GAZEVIEWSENSITIVITY_KEY = "TobiiGazeViewSensitivity";

		public const int c_eyetrackingEnabledDefault = 1;
		public const int c_eViewEnabledDefault = 1;
		public const int c_worldInteractionEnabledDefault = 1;
		public const int c_journalInteractionEnabledDefault = 1;
		public const float c_headViewSensitivityDefault = 1.0f;
		public const float c_gazeViewSensitivityDefault = 0.5f;

		// Reset Functions
		public static void ResetAllSettingsFromPrefs()
		{
			// The setters here only store values; no eye-tracking system is changed by this reset.
			SetEyetrackingEnabled(GetEyetrackingEnabled());
			SetEViewEnabled(GetEViewEnabled());
			SetWorldInteractionEnabled(GetWorldInteractionEnabled());
			SetJournalInteractionEnabled(GetJournalInteractionEnabled());
			SetHeadViewSensitivity(GetHeadViewSensitivity());
			SetGazeViewSensitivity(GetGazeViewSensitivity());
		}

		public static int GetEyetrackingEnabled()
		{
			// The stored float is truncated to an int; the availability checks compare it with 1.
			int tobiiSetting = (int)T_4374D5FF.ReadNumber(c_EYETRACKINGENABLED_KEY, c_eyetrackingEnabledDefault);
			return tobiiSetting;
		}

		public static void SetEyetrackingEnabled(int value)
		{
			T_4374D5FF.WriteNumber(c_EYETRACKINGENABLED_KEY, value);
		}

		public static bool IsExtendedViewAvailable()
		{
			// Unlike the world and journal checks, this one doesn't consult TobiiHost.
			return (GetEyetrackingEnabled() == 1 && GetEViewEnabled() == 1);
		}

		public static int GetEViewEnabled()
		{
			float tobiiSetting = T_4374D5FF.ReadNumber(c_EVIEWENABLED_KEY, c_eViewEnabledDefault);
			// Only a stored value of exactly 1 counts as enabled; anything else reads as 0.
			return tobiiSetting == 1 ? 1 : 0;
		}

		public static void SetEViewEnabled(int value)
		{
			T_4374D5FF.WriteNumber(c_EVIEWENABLED_KEY, value);
		}

		public static bool IsWorldInteractionAvailable()
		{
			// Requires the TobiiHost instance to report IsUpdating as well as both stored flags
			// being 1.
			return Tobii.Gaming.Internal.TobiiHost.GetInstance().IsUpdating && (GetEyetrackingEnabled() == 1) && (GetWorldInteractionEnabled() == 1);
		}

		public static int GetWorldInteractionEnabled()
		{
			float tobiiSetting = T_4374D5FF.ReadNumber(c_WORLDINTERACTENABLED_KEY, c_worldInteractionEnabledDefault);
			// Only exactly 1 is enabled; other stored values read as 0.
			return tobiiSetting == 1 ? 1 : 0;
		}

		public static void SetWorldInteractionEnabled(int value)
		{
			T_4374D5FF.WriteNumber(c_WORLDINTERACTENABLED_KEY, value);
		}

		public static bool IsJournalInteractionAvailable()
		{
			// Same test as IsWorldInteractionAvailable, using the journal flag.
			return Tobii.Gaming.Internal.TobiiHost.GetInstance().IsUpdating && (GetEyetrackingEnabled() == 1) && (GetJournalInteractionEnabled() == 1);
		}

		public static int GetJournalInteractionEnabled()
		{
			float tobiiSetting = T_4374D5FF.ReadNumber(c_JOURNALINTERACTENABLED_KEY, c_journalInteractionEnabledDefault);
			return tobiiSetting == 1 ? 1 : 0;
		}

		public static void SetJournalInteractionEnabled(int value)
		{
			T_4374D5FF.WriteNumber(c_JOURNALINTERACTENABLED_KEY, value);
		}

		public static float GetHeadViewSensitivity()
		{
			// Returned as stored; no range is enforced.
			float result = T_4374D5FF.ReadNumber(c_HEADVIEWSENSITIVITY_KEY, c_headViewSensitivityDefault);

			return result;
		}

		public static void SetHeadViewSensitivity(float value)
		{
			T_4374D5FF.WriteNumber(c_HEADVIEWSENSITIVITY_KEY, value);
		}

		public static float GetGazeViewSensitivity()
		{
			float result = T_4374D5FF.ReadNumber(c_GAZEVIEWSENSITIVITY_KEY, c_gazeViewSensitivityDefault);
		
			return result;
		}

		public static void SetGazeViewSensitivity(float value)
		{
			T_4374D5FF.WriteNumber(c_GAZEVIEWSENSITIVITY_KEY, value);
		}
	}
}
