using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Named profiling markers. A plain profile times one start/end span; a cumulative profile keeps
/// adding its spans up under its parent's name.
/// </summary>
public static class T_7BE56BD9
{
	private static Dictionary<string, Stopwatch> s_profiles = new Dictionary<string, Stopwatch>();
	private static Dictionary<string, string> s_parents = new Dictionary<string, string>();

	public static void StartProfile(string name, bool enabled = true)
	{
		if (enabled)
		{
			GetStopwatch(name).Restart();
		}
	}

	public static void StartCumulativeProfile(string name, string parent, bool enabled = true)
	{
		if (enabled)
		{
			s_parents[name] = parent;
			GetStopwatch(name).Start();
		}
	}

	public static void EndProfile(string name)
	{
		Stopwatch stopwatch;
		if (s_profiles.TryGetValue(name, out stopwatch))
		{
			stopwatch.Stop();
		}
	}

	private static Stopwatch GetStopwatch(string name)
	{
		Stopwatch stopwatch;
		if (!s_profiles.TryGetValue(name, out stopwatch))
		{
			stopwatch = new Stopwatch();
			s_profiles.Add(name, stopwatch);
		}

		return stopwatch;
	}
}
