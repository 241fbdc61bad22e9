/// <summary>
/// Tool editor bound to a scene object's property; the scale gizmo binds through it.
/// </summary>
public class T_FF17406A : T_D5646611
{
}
