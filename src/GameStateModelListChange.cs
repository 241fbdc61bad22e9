/// <summary>
/// A change that adds, overwrites or removes one keyed entry of a list or dictionary of the model.
/// </summary>
public abstract class GameStateModelListChange : GameStateModelChange
{
	public enum eListOperationType
	{
		kAddModify,
		kRemove
	}

	public eListOperationType m_listOperation;
}
