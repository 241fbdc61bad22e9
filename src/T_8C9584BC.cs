/// <summary>
/// Acts on being chosen by looking at the game object's name. "Collectible" calls OpenCollectible,
/// "RestartSlot1" to "RestartSlot3" call RestartSlot with 1 to 3, and any other name does nothing.
/// </summary>
public class T_8C9584BC : T_9E2FDFCF
{
	public override void Chosen()
	{
		string name = base.gameObject.name;
		switch (name)
		{
		case "Collectible":
			OpenCollectible();
			break;
		default:
			switch (name)
			{
			case "RestartSlot1":
				RestartSlot(1);
				break;
			case "RestartSlot2":
				RestartSlot(2);
				break;
			case "RestartSlot3":
				RestartSlot(3);
				break;
			}
			break;
		}
	}

	private void RestartSlot(int slot)
	{
		if (slot >= 1 && slot <= 3)
		{
		}
	}

	private void OpenCollectible()
	{
	}
}
