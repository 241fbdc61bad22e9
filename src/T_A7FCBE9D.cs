/// <summary>
/// Ticked by GameMaster every frame, right after the graph manager.
/// </summary>
public static class T_A7FCBE9D
{
	public static void Update()
	{
	}
}
