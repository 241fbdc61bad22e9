
/// <summary>
/// Stores one time-in-game value; applying it sets the model field, and GetTimeInGame returns it
/// whatever the default.
/// </summary>
public class TimeInGameDelta : GameStateModelChange
{
	private float m_time;

	public TimeInGameDelta(float time)
	{
		m_time = time;
	}

	public override void ApplyToGameState()
	{
		base.GetModel().timeInGame = m_time;
	}

	public override float GetTimeInGame(float defaultValue)
	{
		return m_time;
	}
}
