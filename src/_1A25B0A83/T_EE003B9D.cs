using UnityEngine;

namespace _1A25B0A83
{
	/// <summary>
	/// Console output that DebugOutput writes to.
	/// </summary>
	public static class T_EE003B9D
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogWarning(string message)
		{
			Debug.LogWarning(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}
	}
}
