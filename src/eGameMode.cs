/// <summary>
/// Which gameplay state is the game in
/// </summary>
public enum eGameMode {
    /// <summary>
    /// kNone comes last, so it is not the default value 0.
    /// </summary>
    kDialog = 0,
    kCustomization,
    kFreeRoam,
    kCutscene,
    kPosterView,
    kMainMenu,
    kLoading,
    kVideo,
    kNone
}	// eGameMode enum
