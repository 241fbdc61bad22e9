/// <summary>
/// Actor model: the character prefab with its neutral animation, dialog feather set, and emotion
/// and viseme sets as children. A strip-and-relink actor uses the currently loaded character
/// (outfit) instead of its own prefab.
/// </summary>
public class Actor : DialogNodes.EmotionPresetParent
{
	public bool stripAndRelink { get; set; }
}
