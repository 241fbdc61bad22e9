/*
 * Gives an int frame value for a keyed property by scaling the curve value at the event's local
 * time by the fade and rounding it.
 */
using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed int: the faded curve value, rounded.
    /// </summary>
    public class T_7AD9DE5C : T_9A08F5D2
    {
        public T_AC451CA3 iVal { get; set; }

        public override bool ImplementsIntFrame()
        {
            return true;
        }

        public override int GetIntFrame(float localTime, float fadeIn)
        {
            // A missing curve gives 0; halves round to even, so a value of 5 with fade 0.5 gives
            // 2.5, then 2.
            return Mathf.RoundToInt(Evaluate(iVal, localTime) * fadeIn);
        }
    }
}
