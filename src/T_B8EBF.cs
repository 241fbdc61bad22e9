/// <summary>
/// Text input of the debug state window; callers use only the input widget's members.
/// </summary>
public class T_B8EBF : UIInput
{
}
