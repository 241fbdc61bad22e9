namespace _169E4A3E
{
    /// <summary>
    /// Holds a T that is filled in later, such as a project that finishes loading after the call
    /// that asked for it returned.
    /// </summary>
    public class T_372799F9<T>
    {
        public T m_ptr;
    }
}
