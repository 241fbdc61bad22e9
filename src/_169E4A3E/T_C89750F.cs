namespace _169E4A3E
{
    /// <summary>
    /// An event track of a scene object; its index orders the layers of the events on it.
    /// </summary>
    public class T_C89750F : T_78CE2E9C
    {
        public int index { get; set; }
    }
}
