public enum eInteractVerb {
	/// <summary>
	/// Entries commented Icon have an icon; kNone comes last.
	/// </summary>
	kLook = 0,
	kBacktalk,			// Icon
	kSpeak,
	kKick,				// Icon
	kOverlook,
	kCustomization,		// Icon
	kNone
} // end eInteractVerb enum
