namespace _15C6DD6D9
{
    /// <summary>
    /// Hint-ambient entry object: an entry object that the hint ambient (T_D5E5C3A6) starts once
    /// per traversal and keeps as the current hint ambient.
    /// </summary>
    public class T_216EE4F2 : T_311FD922
    {
    }
}
