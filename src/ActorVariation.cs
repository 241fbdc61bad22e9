using _169E4A3E;

/// <summary>
/// Child of an actor instance: while its conditional holds, the actor plays the model of the
/// actor instance it points at.
/// </summary>
public class ActorVariation : T_C03E2C0
{
	public STConditionalBase conditional { get; set; }

	[T_F7663028]
	public Actors.ActorInstance actor { get; set; }
}
