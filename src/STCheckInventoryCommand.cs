/*
 * Condition that tests whether person holds item in the game state, reporting that result or its
 * negation according to thisOp, which defaults to kHas.
 */
using UnityEngine;
public class STCheckInventoryCommand : STConditionalBase
{
	public enum eInventoryOp
	{
		kHas,
		kDoesntHave
	}
	public eInventoryOp thisOp 
	{
		get;
		set;
	}
	public string item 
	{
		get;
		set;
	}
	public string person 
	{
		get;
		set;
	}
	public STCheckInventoryCommand()
	{
		thisOp = eInventoryOp.kHas;
	}
	protected override bool InternalEvaluateThis(GameStateModel gameState)
	{
		// A null state yields false for both ops, so kDoesntHave is also false.
		if (gameState == null)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in STCheckInventoryCommand->Evaluate(), GameStateModel was null when passed");
			return false;
		}
		bool hasItem = gameState.HasItem(person, item);
		switch (thisOp)
		{
		case eInventoryOp.kHas:
			return hasItem;
		case eInventoryOp.kDoesntHave:
			return !hasItem;
		default:
			return false;
		}
	}
}
