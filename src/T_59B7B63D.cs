/// <summary>
/// Character anim-set node: its prefab carries the CharAnimController with the movement clips.
/// </summary>
public class T_59B7B63D : _19480244B.T_E1C2C083
{
}
