/// <summary>
/// Font List. New fonts must be added as keys of the font assets dictionary in idolmenu
/// </summary>
public enum eFont {
	kDudu,                  // Default
	kHelveti,
	kHelvetiItalic,
	kBMcE,
    kFixedSys,
    kTutorial,
	/// <summary>
	/// kNum counts the fonts and must stay last.
	/// </summary>
	kNum,
}
