using System;

namespace CrossApp.GraphEvents.Hotspot
{
	/// <summary>
	/// Behaviour event under a hotspot object: its triggerables run when the player interacts with the hotspot.
	/// </summary>
	[Serializable]
	public class HotspotInteract : _15C6DD6D9.T_311FD922
	{
	}
}
