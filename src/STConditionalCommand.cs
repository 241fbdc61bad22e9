/*
 * Compares the model's integer for leftVariable against either the fixed rightVal or, when
 * rightVariable is set, the model's value for that name. It uses the chosen operator, which is
 * equality by default.
 */
using StateMachine;

public class STConditionalCommand : STConditionalBase
{
	public enum eCompareOp
	{
		kGT, // Greater than
		kGE, // Greater than or equal to
		kLT, // Less than
		kLE, // Less than or equal to
		kEQ, // Equal to
		kNE, // Not equal to
	};

	public eCompareOp thisOp { get; set; }

	public System.String leftVariable { get; set; }

	public System.String rightVariable { get; set; }
	public System.Int32 rightVal { get; set; }

	public STConditionalCommand()
	{
		thisOp = eCompareOp.kEQ;
	}

	protected override bool InternalEvaluateThis(GameStateModel model)
	{
		if (model == null)
		{
			return false;
		}

		int leftVal = 0;
		bool result = false;

		// Names on the model's ignore list that are graffiti strings or c_E4PHOTOS entries read as
		// 0 unless the upper-cased name has a float entry. Every other name is read straight from
		// the model.
		if ( model.IgnoreListContainsName( leftVariable ) )
		{
			if ( T_A6E913D1.Instance.m_gameDataManager.m_graffitiStrings.Contains( leftVariable.ToLowerInvariant() ) )
			{
				// Check to see if it exists first
				if ( model.HasFloatDictValue( leftVariable.ToUpper() ) )
				{
					leftVal = model.GetVal( leftVariable );
				}
				else
				{
					leftVal = 0;
				}
			}
			else if(GameStateModel.c_E4PHOTOS.Contains(leftVariable.ToLowerInvariant()))
			{
				// Check to see if it exists first
				if(model.HasFloatDictValue(leftVariable.ToUpper()))
				{
					leftVal = model.GetVal(leftVariable);
				}
				else {
					leftVal = 0;
				}
			}
			else
			{
				leftVal = model.GetVal( leftVariable );
			}
		}
		else
		{
			leftVal = model.GetVal( leftVariable );
		}

		if ( !string.IsNullOrEmpty( rightVariable ) )
		{
			// The fetched value is stored into rightVal, replacing any fixed value set earlier.
			rightVal = model.GetVal( rightVariable );
		}

		switch ( thisOp )
		{
			case eCompareOp.kEQ:
				result = ( leftVal == rightVal );
				break;

			case eCompareOp.kGE:
				result = ( leftVal >= rightVal );
				break;

			case eCompareOp.kGT:
				result = ( leftVal > rightVal );
				break;

			case eCompareOp.kLE:
				result = ( leftVal <= rightVal );
				break;

			case eCompareOp.kLT:
				result = ( leftVal < rightVal );
				break;

			case eCompareOp.kNE:
				result = ( leftVal != rightVal );
				break;
		}

		return result;
	}
}
