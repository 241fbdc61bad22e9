/// <summary>
/// All input types
/// </summary>
public enum eGameInput {
	/// <summary>
	/// kNone is 0, so a default-initialized value means no input.
	/// </summary>
	kNone = 0,
	kMovementXPositive,
	kMovementYPositive,
	kJog,
	kSkipCutscene,
	kOpenPause,
	kOpenJournal,
	kInteract,
	kInteractX,
	kInteractY,
	kCameraXMouse,
	kCameraYMouse,
	kCameraXJoy,
	kCameraYJoy,
	kCheckObjective,
	kResetCamera,
	kActionUp,
	kActionRight,
	kActionDown,
	kActionLeft,
	kMenuNavigateUp,
	kMenuNavigateDown,
	kMenuNavigateRight,
	kMenuNavigateLeft,
	kMenuSelect,
	kMenuBack,
	/// <summary>
	/// The explicit 27 skips 26, since kMenuBack is 25, and values run on consecutively from here
	/// to kToggleUI2 at 59.
	/// </summary>
	kMenuTabLeft = 27,	// Left shoulder button
	kMenuTabRight,	// Right shoulder button
	kReadPoster,
	kMenuNavigateX,
	kMenuNavigateY,
	kBTTutorialContinue,
	kZenMomentBack,
	kZenAxisTriggers,
	kInteractToLeave,
	kMovementXNegative,
	kMovementYNegative,
	kRefreshChoices,
	kSwapMajorMinor,
	kEpisodeTrailer,
	kEpisodeChoices,
	kStartZenPlaylist,
	kSkipVideo,
	kDeleteSave,
	kApplySettings,
	kMenuClicked,
	kOpenBurner,
	kPostersMode,
	kTelescopeLeft,
	kTelescopeRight,

	kDebugDisplay,
	kSTDebugDisplay,
    kCameraControlLock,
    kSTResetUI,
    kToggleFPSDisplay,
    kToggleOcclusionCulling,
    kCyclePlatform,

    //CONSCIOUSNESS DEBUG INPUTS
    kToggleUI1,
    kToggleUI2,

    /// <summary>
    /// kAny is 255, far above kToggleUI2's 59, so inputs appended before it do not collide with it.
    /// </summary>
    kAny = 0xFF,
} // end eGameInput enum
