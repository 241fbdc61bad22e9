/// <summary>
/// Sets or clears one flag. Flag names are matched case-sensitively, as the model's list does.
/// </summary>
public class GameStateModelFlagChange : GameStateModelListChange
{
	private string m_flag;

	public GameStateModelFlagChange(string name, eListOperationType operation)
	{
		m_flag = name;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			if (!GetModel().flags.Contains(m_flag))
			{
				GetModel().flags.Add(m_flag);
			}
			break;
		case eListOperationType.kRemove:
			GetModel().flags.Remove(m_flag);
			break;
		}
	}

	public override bool HasFlag(string name, bool defaultValue)
	{
		if (m_flag == name)
		{
			return m_listOperation == eListOperationType.kAddModify;
		}
		return defaultValue;
	}
}
