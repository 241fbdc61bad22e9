/// <summary>
/// Joins two child conditionals with AND or OR and short-circuits, so rhs is evaluated only when
/// lhs has not decided: OR with lhs true returns true without evaluating rhs. Any op other than kOr
/// acts as AND. Consume and PostLoadLate are passed down to both children, and PostLoadLate first
/// gives each child this conditional's owning project.
/// </summary>
public class STCompoundConditional : STConditionalBase
{
	public enum eCompoundOp
	{
		kAnd,
		kOr
	}
	public STConditionalBase lhs 
	{
		get;
		set;
	}
	public STConditionalBase rhs 
	{
		get;
		set;
	}
	public eCompoundOp compoundOp 
	{
		get;
		set;
	}
	public override void Consume()
	{
		if (lhs != null)
		{
			lhs.Consume();
		}
		if (rhs != null)
		{
			rhs.Consume();
		}
		base.Consume();
	}
	protected override bool InternalEvaluateThis(GameStateModel gameState)
	{
		bool lhsResult = lhs.InternalEvaluate(gameState);
		if (compoundOp == eCompoundOp.kOr)
		{
			if (lhsResult)
			{
				return true;
			}
			return rhs.InternalEvaluate(gameState);
		}
		else
		{
			if (!lhsResult)
			{
				return false;
			}
			return rhs.InternalEvaluate(gameState);
		}
	}
	public override void PostLoadLate()
	{
		base.PostLoadLate();
		if (lhs != null)
		{
			lhs.m_owningProject = m_owningProject;
			lhs.PostLoadLate();
		}
		if (rhs != null)
		{
			rhs.m_owningProject = m_owningProject;
			rhs.PostLoadLate();
		}
	}
}
