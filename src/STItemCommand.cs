using StateMachine;
using Utilities;
using UnityEngine;

public class STItemCommand : STCommandBase
{
	public enum eItemOp
	{
		kGive,
		kDrop,
		kGiveHero,
	};

	public eItemOp thisOp { get; set; }

	// Give a giveTarget an a giveObject
	public string giveTarget { get; set; }

	public string giveObject { get; set; }

	/// <summary>
	/// Give is the default operation.
	/// </summary>
	public STItemCommand()
	{
		thisOp = eItemOp.kGive;
	}

	public override void Do(GameStateModel model)
	{
		switch (thisOp)
		{
			// item was given
			case eItemOp.kGive:
				model.Give(giveObject, giveTarget);
				break;

			// item was dropped or taken
			case eItemOp.kDrop:
				model.Take(giveObject);
				break;

			// Giving to the hero goes through the same Give call as kGive.
			case eItemOp.kGiveHero:
				model.Give(giveObject, giveTarget);
				break;
		}
	}
}
