/// <summary>
/// Records a new play state for one episode by name.
/// </summary>
public class GameStateModelEpisodeStateChange : GameStateModelChange
{
	private string m_episodeName;
	private EpisodePlaythroughModel.eEpisodePlayState m_state;

	public GameStateModelEpisodeStateChange(string episodeName, EpisodePlaythroughModel.eEpisodePlayState state)
	{
		m_episodeName = episodeName;
		m_state = state;
	}

	public override void ApplyToGameState()
	{
		GetModel().SetEpisodeStateByName(m_episodeName, m_state);
	}

	public override EpisodePlaythroughModel.eEpisodePlayState GetEpisodeState(string episodeName, EpisodePlaythroughModel.eEpisodePlayState defaultValue)
	{
		// The name match is exact. For any other episode the given default passes through
		// unchanged.
		if (m_episodeName == episodeName)
		{
			return m_state;
		}
		return defaultValue;
	}
}
