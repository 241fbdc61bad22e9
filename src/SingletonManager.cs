using System.Collections.Generic;

/// <summary>
/// Keeps the managed singletons so they can all be released together; a released singleton
/// builds a fresh instance on its next use.
/// </summary>
public static class SingletonManager
{
	private static List<IManagedSingleton> s_singletons = new List<IManagedSingleton>();

	public static void RegisterSingleton(IManagedSingleton singleton)
	{
		if (!s_singletons.Contains(singleton))
		{
			s_singletons.Add(singleton);
		}
	}

	public static void ReleaseSingletons()
	{
		foreach (IManagedSingleton singleton in s_singletons.ToArray())
		{
			singleton.ReleaseSingleton();
		}

		s_singletons.Clear();
	}
}
