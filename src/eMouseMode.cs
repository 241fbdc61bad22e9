/// <summary>
/// Mouse Data 
/// </summary>
public enum eMouseMode
{
	/// <summary>
	/// Press, hold or release.
	/// </summary>
	kPress,
	kHold,
	kUp
}
