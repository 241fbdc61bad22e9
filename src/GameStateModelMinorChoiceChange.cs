public class GameStateModelMinorChoiceChange : GameStateModelListChange
{
	public string m_minorChoice;

	public GameStateModelMinorChoiceChange(string name, eListOperationType operation)
	{
		m_minorChoice = name;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			// The Contains check keeps the list free of duplicate names.
			if (!GetModel().minorChoiceVariables.Contains(m_minorChoice))
			{
				GetModel().minorChoiceVariables.Add(m_minorChoice);
			}
			break;
		case eListOperationType.kRemove:
			// Removing a name that is not in the list does nothing.
			GetModel().minorChoiceVariables.Remove(m_minorChoice);
			break;
		}
	}

	public override bool HasMinorChoice(string name, bool defaultValue)
	{
		if (m_minorChoice == name)
		{
			// A removal answers false. Other names pass defaultValue through unchanged.
			return m_listOperation == eListOperationType.kAddModify;
		}
		return defaultValue;
	}
}
