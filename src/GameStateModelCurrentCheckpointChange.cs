/// <summary>
/// Replaces the mid-level checkpoint to resume from; null clears it.
/// </summary>
public class GameStateModelCurrentCheckpointChange : GameStateModelChange
{
	private MidLevelCheckpointModel m_checkpoint;

	public GameStateModelCurrentCheckpointChange(MidLevelCheckpointModel checkpoint)
	{
		m_checkpoint = checkpoint;
	}

	public override void ApplyToGameState()
	{
		GetModel().currentCheckpoint = m_checkpoint;
	}

	public override MidLevelCheckpointModel GetMidLevelCheckpoint(MidLevelCheckpointModel defaultValue)
	{
		return m_checkpoint;
	}
}
