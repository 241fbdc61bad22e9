namespace _15C6DD6D9
{
    /// <summary>
    /// Data object read in lists by the project reader; it has no fields of its own.
    /// </summary>
    public class T_2EC06D7A : _169E4A3E.T_78CE2E9C
    {
    }
}
