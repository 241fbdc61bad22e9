namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed float: the curve value, scaled by the fade.
    /// </summary>
    public class T_B624DE1 : T_9A08F5D2
    {
        public T_AC451CA3 fVal { get; set; }

        public override bool ImplementsFloatFrame()
        {
            return true;
        }

        public override float GetFloatFrame(float localTime, float fadeIn)
        {
            return Evaluate(fVal, localTime) * fadeIn;
        }
    }
}
