namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed bool: true where the curve is at 0.5 or above.
    /// </summary>
    public class T_C26355D1 : T_9A08F5D2
    {
        public T_AC451CA3 bVal { get; set; }

        public override bool ImplementsBoolFrame()
        {
            return true;
        }

        public override bool GetBoolFrame(float localTime, float fadeIn)
        {
            return Evaluate(bVal, localTime) >= 0.5f;
        }
    }
}
