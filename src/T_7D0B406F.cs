/// <summary>
/// Window base of the full-screen menu windows; adds nothing to T_D25B278.
/// </summary>
public class T_7D0B406F : T_D25B278
{
}
