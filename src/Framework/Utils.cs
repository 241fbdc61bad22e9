namespace Framework
{
	public static class Utils
	{
		/// <summary>
		/// Tag strings name folders and banks by tag instead of by name; the .eb string tables map
		/// each tag back to its name (CriAudioManager.PathToSheetName).
		/// </summary>
		public static class TagString
		{
			/// <summary>
			/// Puts the tag in front of every element of the path, keeping its separators:
			/// ("Book/Music", "__") gives "__Book/__Music".
			/// </summary>
			public static string MakeTagStringPath(string path, string tag)
			{
				if (string.IsNullOrEmpty(path))
				{
					return path;
				}
				System.Text.StringBuilder result = new System.Text.StringBuilder(path.Length + tag.Length);
				bool elementStart = true;
				for (int i = 0; i < path.Length; i++)
				{
					char c = path[i];
					if (c == '/' || c == '\\')
					{
						elementStart = true;
					}
					else if (elementStart)
					{
						result.Append(tag);
						elementStart = false;
					}
					result.Append(c);
				}
				return result.ToString();
			}
		}
	}
}
