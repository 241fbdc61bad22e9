/// <summary>
/// Allows specifying the font type to use
/// </summary>
public enum eFontType {
	/// <summary>
	/// Font style choices.
	/// </summary>
	kNormal,
	kItalic,
	kBold,
	kStrikethrough,
	kUnderline,
}
