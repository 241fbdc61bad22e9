/*
 * Command that sets the game state's current objective from textKey when it runs.
 */
using _169E4A3E;
public class STSetObjectiveCommand : STCommandBase
{
	public string textKey 
	{
		get;
		set;
	}
	[T_A83E49E2]
	public int objectiveIndex 
	{
		get;
		set;
	}
	public override void Do(GameStateModel gameState)
	{
		gameState.SetCurrentObjective(textKey);
	}
}
