/// <summary>
/// Holds a label that is given the "bmce" bitmap font once the UI bundle carrying it has loaded.
/// </summary>
public class T_A2D0A005 : T_C9B30F6A<T_A2D0A005>
{
	public UILabel m_label;
}
