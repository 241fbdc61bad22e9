/// <summary>
/// Save data as the skipped-episode log names it; a save slot is only passed along.
/// </summary>
public class Save
{
	public class Slot
	{
	}
}
