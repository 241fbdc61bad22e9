namespace HollowNest
{
	/// <summary>
	/// Type of the audio debug window's unused headroom field; it has no members of its own.
	/// </summary>
	public class T_26D5C00E
	{
	}
}
