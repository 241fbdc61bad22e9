/*
 * Links conditionals into an else-if chain: InternalEvaluate passes only when no earlier link in
 * the prev chain passes its own test and this one does. The base test always passes.
 */
using UnityEngine;
using StateMachine;

public class STConditionalBase : _169E4A3E.T_C03E2C0
{
	[STHidden]
	public STConditionalBase prev { get; set; }

	[STHidden]
	public STConditionalBase next { get; set; }

	public string objectName { get; set; }

	public bool InternalEvaluate(GameStateModel model)
	{
		for (var conditional = prev; conditional != null; conditional = conditional.prev)
		{
			if (conditional.InternalEvaluateThis(model) == true)
				return false;
		}

		return InternalEvaluateThis(model);
	}

	protected virtual bool InternalEvaluateThis(GameStateModel model)
	{
		return true;
	}

	public virtual void Consume() { }
}
