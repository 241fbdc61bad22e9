/// <summary>
/// The states an input command can be in
/// </summary>
public enum eInputState {
	/// <summary>
	/// kDown is reported only on the frame of the press, as the debug testers rely on.
	/// </summary>
	kNone,
	kDown,
	kHeld,
	kUp,
} // end enum eInputState
