namespace _169E4A3E._165972D5F
{
    /// <summary>
    /// Connection from one graph node to another. A null conditional always passes.
    /// </summary>
    public class T_7808CA07 : T_78CE2E9C
    {
        [T_F7663028]
        public T_F21F6473 to { get; set; }

        [T_F7663028]
        public STConditionalBase conditional { get; set; }
    }
}
