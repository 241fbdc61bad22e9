/// <summary>
/// Window base of the HUD and overlay windows; adds nothing to T_D25B278.
/// </summary>
public class T_A67E7A0 : T_D25B278
{
}
