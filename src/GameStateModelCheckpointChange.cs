/// <summary>
/// Adds or removes one saved checkpoint.
/// </summary>
public class GameStateModelCheckpointChange : GameStateModelListChange
{
	public CheckpointModel m_checkpointModel;

	public GameStateModelCheckpointChange(CheckpointModel checkpoint, eListOperationType operation)
	{
		m_checkpointModel = checkpoint;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			// Add does not check for duplicates, so adding the same checkpoint twice stores it
			// twice.
			GetModel().checkpoints.Add(m_checkpointModel);
			break;
		case eListOperationType.kRemove:
			GetModel().checkpoints.Remove(m_checkpointModel);
			break;
		}
	}

	public override bool HasCheckpoint(string identifier, bool defaultValue)
	{
		// The identifier match is exact and case-sensitive, and pointIdentifier must not be null.
		if (m_checkpointModel.pointIdentifier.Equals(identifier))
		{
			// A removal answers false. Any other identifier passes defaultValue through unchanged.
			return m_listOperation == eListOperationType.kAddModify;
		}
		return defaultValue;
	}
}
