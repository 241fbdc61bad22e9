/// <summary>
/// Declares no members of its own, so it behaves exactly like T_EE22C7E6.
/// </summary>
public class T_F43B549B : T_EE22C7E6 {
}
