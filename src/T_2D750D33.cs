/// <summary>
/// Bone path helpers.
/// </summary>
public static class T_2D750D33
{
	/// <summary>
	/// The last name of a '/'-separated bone path; the path itself when it has no separator.
	/// </summary>
	public static string GetBoneEndName(string bonePath)
	{
		if (bonePath == null)
		{
			return null;
		}
		return bonePath.Substring(bonePath.LastIndexOf('/') + 1);
	}
}
