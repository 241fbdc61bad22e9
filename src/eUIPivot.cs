/// <summary>
/// Anchor locations when anchoring UIObjects
/// </summary>
public enum eUIPivot {
	/// <summary>
	/// Anchor corners, starting at top left as 0.
	/// </summary>
	kTopLeft = 0,
    kTopRight,
	kBottomLeft,
	kBottomRight,
}
