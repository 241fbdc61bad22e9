/// <summary>
/// Specify what the sound a button click should make when clicked
/// </summary>
public enum eButtonSoundType {
    kClick,
    kBack,
    kOpenMenu,
    kActivate,
    kSelect,
	kSpecific,
    /// <summary>
    /// kNumTypes equals the number of sound types and must stay last.
    /// </summary>
    kNumTypes	// Adding a new sound type? Modify the ButtonSound Struct to include it
};
