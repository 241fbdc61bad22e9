/// <summary>
/// Pause block flag, set around loading and backup operations.
/// </summary>
public class T_5B2946BB
{
	public static bool s_disallowPausing = false;
}
