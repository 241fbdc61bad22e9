using System;
using System.Globalization;

/// <summary>
/// Progress of one episode in a playthrough. Episodes are named "E" and their number, so "E2" is
/// episode 2.
/// </summary>
public class EpisodePlaythroughModel
{
	/// <summary>
	/// kUnfinished is the older name of kNotPlayed: an episode that can be started but has not
	/// been.
	/// </summary>
	public enum eEpisodePlayState
	{
		kUnavailable,
		kNotPlayed,
		kInProgress,
		kFinished,
		kUnfinished = kNotPlayed
	}

	public string name { get; set; }

	public eEpisodePlayState episodeState { get; set; }

	public EpisodePlaythroughModel()
	{
	}

	public EpisodePlaythroughModel(string theName)
	{
		name = theName;
		episodeState = eEpisodePlayState.kUnavailable;
	}

	/// <summary>
	/// Returns -1 when the name is not "E" followed by a number.
	/// </summary>
	public int GetNumber()
	{
		int number;
		if (!string.IsNullOrEmpty(name) && name.Length > 1 && (name[0] == 'E' || name[0] == 'e') &&
		    int.TryParse(name.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out number))
		{
			return number;
		}
		return -1;
	}

	public static string GetNameFromNumber(int number)
	{
		return "E" + number.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A state read from an older save that is no longer a known value becomes kNotPlayed; known
	/// states are kept.
	/// </summary>
	public static eEpisodePlayState TryUpgradeState(eEpisodePlayState state)
	{
		if (!Enum.IsDefined(typeof(eEpisodePlayState), state))
		{
			return eEpisodePlayState.kNotPlayed;
		}
		return state;
	}
}
