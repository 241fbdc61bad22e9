using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cached coroutine waits, so repeated waits of one length share one instruction.
/// </summary>
public static class T_DAEEFD72
{
	private static Dictionary<float, WaitForSeconds> s_seconds = new Dictionary<float, WaitForSeconds>();

	public static readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();

	public static WaitForSeconds Seconds(float seconds)
	{
		WaitForSeconds wait;
		if (!s_seconds.TryGetValue(seconds, out wait))
		{
			wait = new WaitForSeconds(seconds);
			s_seconds.Add(seconds, wait);
		}

		return wait;
	}
}
