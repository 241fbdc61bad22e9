/// <summary>
/// The different nav types that a UIMenuButton can instruct its parentMenu
/// to do when it is pressed
/// </summary>
public enum eUINavOption {
	/// <summary>
	/// Actions a menu button can ask its parent menu to perform.
	/// </summary>
	kPrevious,	// Navigate to and select the previous button
	kNext,		// Navigate to and select the next button
	kSelect,	// Navigate to and select this button
	kBack,		// Raise on-back event and navigate to the previous workspace
	kExit,		// Raise on exit event
} // end eUINavOption enum
