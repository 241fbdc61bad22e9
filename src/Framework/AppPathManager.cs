using System.IO;
using UnityEngine;

namespace Framework
{
	/// <summary>
	/// Streaming-assets path helpers: the audio manager strips this folder from the paths it finds
	/// and puts it back on before it registers them.
	/// </summary>
	public static class AppPathManager
	{
		public static string streamingAssetsPath
		{
			get { return Application.streamingAssetsPath.Replace("\\", "/"); }
		}

		/// <summary>
		/// True for a relative path that names a file or folder under the streaming assets.
		/// </summary>
		public static bool IsStreamingAssetsPath(string path)
		{
			if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
			{
				return false;
			}
			string fullPath = Path.Combine(streamingAssetsPath, path);
			return File.Exists(fullPath) || Directory.Exists(fullPath);
		}
	}
}
