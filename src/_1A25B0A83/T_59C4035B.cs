using UnityEngine;

namespace _1A25B0A83
{
	/// <summary>
	/// Trace log whose lines are indented by a count of one repeated character.
	/// </summary>
	public static class T_59C4035B
	{
		public static void Log(string message, int indent, char indentChar)
		{
			Debug.Log(new string(indentChar, indent) + message);
		}
	}
}
