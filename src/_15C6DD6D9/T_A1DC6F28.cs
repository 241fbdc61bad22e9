namespace _15C6DD6D9
{
    /// <summary>
    /// Data object read in arrays by the project reader; it has no fields of its own.
    /// </summary>
    public class T_A1DC6F28 : _169E4A3E.T_78CE2E9C
    {
    }
}
