/// <summary>
/// One change queued on the live GameStateModel while it is locked. ApplyToGameState writes it
/// once the model unlocks; until then each getter is handed the value seen so far and returns it
/// unchanged unless this change is about that value.
/// </summary>
public abstract class GameStateModelChange
{
	/// <summary>
	/// Only the live model is locked for saving, so changes always belong to it.
	/// </summary>
	protected GameStateModel GetModel()
	{
		return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel();
	}

	public virtual void ApplyToGameState()
	{
	}

	public virtual int GetVariableValue(string name, int defaultValue)
	{
		return defaultValue;
	}

	public virtual string GetItemOwnerName(string item, string defaultValue)
	{
		return defaultValue;
	}

	public virtual string GetObjective(string defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasFlag(string name, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasMajorChoice(string name, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasMinorChoice(string name, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasFloatValueKey(string key, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual float GetFloatValue(string key, float defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasInfoCacheKey(string key, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual string GetInfoCache(string key, string defaultValue)
	{
		return defaultValue;
	}

	public virtual float GetGameTime(float defaultValue)
	{
		return defaultValue;
	}

	public virtual float GetTimeInGame(float defaultValue)
	{
		return defaultValue;
	}

	public virtual bool HasCheckpoint(string identifier, bool defaultValue)
	{
		return defaultValue;
	}

	public virtual MidLevelCheckpointModel GetMidLevelCheckpoint(MidLevelCheckpointModel defaultValue)
	{
		return defaultValue;
	}

	public virtual MidLevelCheckpointModel Get_E4_MidLevelCheckpoint(MidLevelCheckpointModel defaultValue)
	{
		return defaultValue;
	}

	public virtual EpisodePlaythroughModel.eEpisodePlayState GetEpisodeState(string episodeName, EpisodePlaythroughModel.eEpisodePlayState defaultValue)
	{
		return defaultValue;
	}
}
