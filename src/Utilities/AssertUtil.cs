using UnityEngine;

namespace Utilities
{
	public static class AssertUtil
	{
		/// <summary>
		/// Logs the message as an error when the condition fails: false, null, or a destroyed
		/// engine object.
		/// </summary>
		public static void Assert(object condition, string message)
		{
			bool passed;
			if (condition is bool)
			{
				passed = (bool)condition;
			}
			else if (condition is Object)
			{
				passed = (Object)condition != null;
			}
			else
			{
				passed = condition != null;
			}

			if (!passed)
			{
				Debug.LogError(message);
			}
		}
	}
}
