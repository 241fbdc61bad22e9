using System.Collections.Generic;

namespace StringTable.Core
{
	/// <summary>
	/// Named base folders (such as "STORY_PATH") that story paths are resolved against.
	/// </summary>
	public static class FileManager
	{
		private static Dictionary<string, string> s_baseFolders = new Dictionary<string, string>();

		/// <summary>
		/// Points the named base folder at path, registering the name if it is new.
		/// </summary>
		public static void ReplaceRegisteredBaseFolder(string key, string path)
		{
			s_baseFolders[key] = path;
		}
	}
}
