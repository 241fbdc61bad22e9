/*
 * Passes only while the named flag is unset in the model. Consume sets that flag to true in the
 * current model, so after consuming, this conditional fails until the flag becomes false again.
 */
using StateMachine;
using Utilities;

// Determines visibility through GameStateModel flags.
public class STSingleUseConditional : STConditionalBase
{
	public string flag { get; set; }

	protected override bool InternalEvaluateThis(GameStateModel model)
	{
		if (model == null)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in STSingleUseConditional->Evaluate(), GameStateModel was null when passed");
			return false;
		}

		return !(model.GetFlag(flag));
	}

	public override void Consume()
	{
		base.Consume();

		T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(flag, true);
	}
}
