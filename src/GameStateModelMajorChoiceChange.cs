public class GameStateModelMajorChoiceChange : GameStateModelListChange
{
	public string m_majorChoice;

	public GameStateModelMajorChoiceChange(string name, eListOperationType operation)
	{
		m_majorChoice = name;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			// The Contains check keeps the list free of duplicate names.
			if (!GetModel().majorChoiceVariables.Contains(m_majorChoice))
			{
				GetModel().majorChoiceVariables.Add(m_majorChoice);
			}
			break;
		case eListOperationType.kRemove:
			// Removing a name that is not in the list does nothing.
			GetModel().majorChoiceVariables.Remove(m_majorChoice);
			break;
		}
	}

	public override bool HasMajorChoice(string name, bool defaultValue)
	{
		if (m_majorChoice == name)
		{
			// A removal answers false. Other names pass defaultValue through unchanged.
			return m_listOperation == eListOperationType.kAddModify;
		}
		return defaultValue;
	}
}
