/// <summary>
/// Options for sive of subtitles in our cutscene and telephone conversations
/// </summary>
public enum eSubtitleSize {
	/// <summary>
	/// Subtitle sizes, smallest first.
	/// </summary>
	kNormal,
	kLarge,
	kHellaLarge,
} // end eSubtitleSize
