namespace _1A25B0A83._163338D28
{
	/// <summary>
	/// Second-chance names for reflection lookups of classes and properties. This build holds no
	/// table of scrambled names, so a name is handed back as it is and the second lookup finds
	/// what the first one found.
	/// </summary>
	public static class T_EEDA808A
	{
		public static string ScrambleClassname(string className)
		{
			return className;
		}

		public static string ScrambleGenericName(string name)
		{
			return name;
		}
	}
}
