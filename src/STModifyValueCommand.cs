/// <summary>
/// Applies opVal to the named game-state variable. kSet assigns it with a false third argument,
/// kAdd and kSub pass it to AddValue and SubValue, and any other op changes nothing.
/// </summary>
public class STModifyValueCommand : STCommandBase
{
	public enum eValueOp
	{
		kSet,
		kAdd,
		kSub
	}
	public eValueOp thisOp 
	{
		get;
		set;
	}
	public int opVal 
	{
		get;
		set;
	}
	public string variable 
	{
		get;
		set;
	}
	public override void Do(GameStateModel gameState)
	{
		switch (thisOp)
		{
		case eValueOp.kSet:
			gameState.SetValue(variable, opVal, false);
			break;
		case eValueOp.kAdd:
			gameState.AddValue(variable, opVal);
			break;
		case eValueOp.kSub:
			gameState.SubValue(variable, opVal);
			break;
		}
	}
}
