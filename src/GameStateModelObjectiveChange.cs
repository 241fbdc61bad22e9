public class GameStateModelObjectiveChange : GameStateModelChange
{
	private string m_objective;

	public GameStateModelObjectiveChange(string objective)
	{
		m_objective = objective;
	}

	public override void ApplyToGameState()
	{
		GetModel().currentObjective = m_objective;
	}

	public override string GetObjective(string defaultValue)
	{
		// defaultValue is never used: this change always answers with its objective, even a null
		// one.
		return m_objective;
	}
}
