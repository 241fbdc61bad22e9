using System.Collections.Generic;

/// <summary>
/// Named event callbacks: story commands fire a name with a text argument, and every callback
/// registered under that name receives it.
/// </summary>
public class T_4E03EF4E
{
	public delegate void EventCallback(string args);

	private Dictionary<string, List<EventCallback>> m_callbacks = new Dictionary<string, List<EventCallback>>();

	public void RegisterCallback(string eventName, EventCallback callback)
	{
		List<EventCallback> callbacks;
		if (!m_callbacks.TryGetValue(eventName, out callbacks))
		{
			callbacks = new List<EventCallback>();
			m_callbacks.Add(eventName, callbacks);
		}

		callbacks.Add(callback);
	}

	public void RemoveCallback(string eventName, EventCallback callback)
	{
		List<EventCallback> callbacks;
		if (m_callbacks.TryGetValue(eventName, out callbacks))
		{
			callbacks.Remove(callback);
		}
	}

	public void FireCallbacks(string eventName, string args)
	{
		List<EventCallback> callbacks;
		if (m_callbacks.TryGetValue(eventName, out callbacks))
		{
			// A callback may register or remove callbacks while the event is fired.
			foreach (EventCallback callback in callbacks.ToArray())
			{
				callback(args);
			}
		}
	}
}
