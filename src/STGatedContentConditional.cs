/// <summary>
/// Checks whether gated content is unlocked. Without requiresSquareAccount, it depends only on
/// m_dlcManager registering gatedContentName, and is false when there is no manager. With
/// requiresSquareAccount, OLSManager.GetSEMLinkStatus alone decides. A null state logs an error and
/// returns false.
/// </summary>
public class STGatedContentConditional : STConditionalBase
{
	public string gatedContentName 
	{
		get;
		set;
	}
	public bool requiresSquareAccount 
	{
		get;
		set;
	}
	protected override bool InternalEvaluateThis(GameStateModel gameState)
	{
		if (gameState == null)
		{
			_1A25B0A83.T_EF48DC26.ErrorMsg("Error in STGatedContentConditional->Evaluate(), GameStateModel was null when passed.");
			return false;
		}
		bool unlocked = false;
		if (!requiresSquareAccount && T_A6E913D1.Instance.m_dlcManager != null)
		{
			unlocked = T_A6E913D1.Instance.m_dlcManager.ValidateRegisteredName(gatedContentName);
		}
		if (requiresSquareAccount && !unlocked)
		{
			unlocked = OLSManager.GetSEMLinkStatus();
		}
		return unlocked;
	}
}
