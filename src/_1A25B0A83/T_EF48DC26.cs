using UnityEngine;

namespace _1A25B0A83
{
	/// <summary>
	/// The game's logger: every line goes to the engine console at its level.
	/// </summary>
	public static class T_EF48DC26
	{
		public static void Msg(string message)
		{
			Debug.Log(message);
		}

		public static void GreenMsg(string message)
		{
			Debug.Log(string.Concat("<color=green>", message, "</color>"));
		}

		public static void WarningMsg(string message)
		{
			Debug.LogWarning(message);
		}

		public static void ErrorMsg(string message)
		{
			Debug.LogError(message);
		}
	}
}
