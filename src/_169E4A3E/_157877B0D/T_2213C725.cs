using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed uint: the faded curve value, rounded and kept at 0 or above.
    /// </summary>
    public class T_2213C725 : T_9A08F5D2
    {
        public T_AC451CA3 uiVal { get; set; }

        public override bool ImplementsUIntFrame()
        {
            return true;
        }

        public override uint GetUIntFrame(float localTime, float fadeIn)
        {
            return (uint)Mathf.Max(0, Mathf.RoundToInt(Evaluate(uiVal, localTime) * fadeIn));
        }
    }
}
