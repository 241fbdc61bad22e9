namespace _1A25B0A83
{
	/// <summary>
	/// Assertion helper: a failed condition is logged as an error and the caller carries on.
	/// </summary>
	public static class T_6FECCC3F
	{
		public static void Assert(bool condition)
		{
			if (!condition)
			{
				T_EF48DC26.ErrorMsg("Assertion failed");
			}
		}
	}
}
