/// <summary>
/// The different mouse buttons we track
/// </summary>
public enum eMouseButton {
	kLeft,
	kRight,
	kMiddle,
	/// <summary>
	/// kNumMouseButtons counts the buttons and must stay last.
	/// </summary>
	kNumMouseButtons,
}
