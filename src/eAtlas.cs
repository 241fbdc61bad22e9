/// <summary>
/// Atlas number for GameUI
/// </summary>
public enum eAtlas {
	kButtons,
	kMenu,
	kBacktalk,
	/// <summary>
	/// kNum is the count of atlases, not an atlas.
	/// </summary>
	kNum,
}
