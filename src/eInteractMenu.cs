/// <summary>
/// The four verb options which radiate out from the
/// Interact cursor when it is activated.
/// </summary>
public enum eInteractMenu {
	/// <summary>
	/// Order follows clockwise from up.
	/// </summary>
	kUp = 0,
	kRight,
	kDown,
	kLeft
}
