
/// <summary>
/// Stores one game-time value; applying it assigns that value to the model, and GetGameTime returns
/// it whatever the default.
/// </summary>
public class GameTimeDelta : GameStateModelChange
{
	private float m_time;

	public GameTimeDelta(float time)
	{
		m_time = time;
	}

	public override void ApplyToGameState()
	{
		base.GetModel().gameTime = m_time;
	}

	public override float GetGameTime(float defaultValue)
	{
		return m_time;
	}
}
