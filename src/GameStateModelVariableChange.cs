/// <summary>
/// Sets one variable; the variable is looked up by its lower-cased name.
/// </summary>
public class GameStateModelVariableChange : GameStateModelChange
{
	private GameStateVariableModel m_variable;
	private string m_name;
	private int m_value;

	public GameStateModelVariableChange(GameStateVariableModel variable, string name, int value)
	{
		m_variable = variable;
		m_name = name;
		m_value = value;
	}

	public override void ApplyToGameState()
	{
		m_variable.CurrentValueSet(m_value);
	}

	public override int GetVariableValue(string name, int defaultValue)
	{
		if (m_name == name)
		{
			return m_value;
		}
		return defaultValue;
	}
}
