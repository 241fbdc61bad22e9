using System;

namespace CrossApp.GraphEvents.Hotspot
{
	/// <summary>
	/// Behaviour event under a hotspot object: its triggerables run when the player enters the hotspot's context trigger.
	/// </summary>
	[Serializable]
	public class HotspotContextTriggerBegin : _15C6DD6D9.T_311FD922
	{
	}
}
