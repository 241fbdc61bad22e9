namespace _169E4A3E
{
    /// <summary>
    /// Data object read in lists by the project reader; it has no fields of its own.
    /// </summary>
    public class T_BEF8EFBF : T_78CE2E9C
    {
    }
}
