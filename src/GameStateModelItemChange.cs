/// <summary>
/// Gives one item to a character, or takes it away when the owner name is empty.
/// </summary>
public class GameStateModelItemChange : GameStateModelChange
{
	private GameStateItemModel m_item;
	private string m_name;
	private string m_ownerName;

	public GameStateModelItemChange(GameStateItemModel item, string name, string ownerName)
	{
		m_item = item;
		m_name = name;
		m_ownerName = ownerName;
	}

	public override void ApplyToGameState()
	{
		if (string.IsNullOrEmpty(m_ownerName))
		{
			m_item.CurrentOwnedBySet(null);
		}
		else
		{
			m_item.CurrentOwnedBySet(GetModel().GetCharacter(m_ownerName));
		}
	}

	public override string GetItemOwnerName(string item, string defaultValue)
	{
		if (m_name == item)
		{
			return m_ownerName;
		}
		return defaultValue;
	}
}
