/// <summary>
/// Kind of an actor's animation slot: body clips, or face poses (emotions and visemes).
/// </summary>
public enum AnimationType
{
	kBody,
	kEmotion
}
