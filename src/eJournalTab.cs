/// <summary>
/// The journalTabs and their index
/// </summary>
public enum eJournalTab {
	/// <summary>
	/// Values are tab indices starting at 0.
	/// </summary>
	kDiary = 0,
	kPeople,
	kGraffiti,
	kLocations,
	kSMS
};
