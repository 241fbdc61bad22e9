using System;

namespace CrossApp.GraphEvents.Hotspot
{
	/// <summary>
	/// Behaviour event under a hotspot object: its triggerables run when the player leaves the hotspot's context trigger.
	/// </summary>
	[Serializable]
	public class HotspotContextTriggerEnd : _15C6DD6D9.T_311FD922
	{
	}
}
