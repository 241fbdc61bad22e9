using System.IO;

namespace CoreUtils.Platform
{
	public static class PathUtils
	{
		/// <summary>
		/// Puts the tag in front of the file name, keeping the folders: "a/b.ext" with "__" gives
		/// "a/__b.ext".
		/// </summary>
		public static string TagFilenamePath(string path, string tag)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}

			string fileName = Path.GetFileName(path);
			return path.Substring(0, path.Length - fileName.Length) + tag + fileName;
		}
	}
}
