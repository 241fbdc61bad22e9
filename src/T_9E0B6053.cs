/// <summary>
/// Base of the journal tab buttons; adds nothing to T_9E2FDFCF.
/// </summary>
public class T_9E0B6053 : T_9E2FDFCF
{
}
