/// <summary>
/// The states of our mouse when checking user input
/// </summary>
public enum eMouseInput {
	/// <summary>
	/// Buttons are listed before the two position axes.
	/// </summary>
	kNone,
	kLeftButton,
	kMiddleButton,
	kRightButton,
	kPositionX,
	kPositionY
} // end enum eMouseInput
