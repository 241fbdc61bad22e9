/// <summary>
/// Replaces the bonus episode's mid-level checkpoint; null clears it.
/// </summary>
public class GameStateModelE4CurrentCheckpointChange : GameStateModelChange
{
	private MidLevelCheckpointModel m_checkpoint;

	public GameStateModelE4CurrentCheckpointChange(MidLevelCheckpointModel checkpoint)
	{
		m_checkpoint = checkpoint;
	}

	public override void ApplyToGameState()
	{
		GetModel().e4Checkpoint = m_checkpoint;
	}

	public override MidLevelCheckpointModel Get_E4_MidLevelCheckpoint(MidLevelCheckpointModel defaultValue)
	{
		return m_checkpoint;
	}
}
