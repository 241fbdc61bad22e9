using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed Color32: one curve per channel in 0..255, scaled by the fade.
    /// </summary>
    public class T_7A74A665 : T_9A08F5D2
    {
        public T_AC451CA3 r { get; set; }

        public T_AC451CA3 g { get; set; }

        public T_AC451CA3 b { get; set; }

        public T_AC451CA3 a { get; set; }

        public override bool ImplementsColor32Frame()
        {
            return true;
        }

        public override Color32 GetColor32Frame(float localTime, float fadeIn)
        {
            return new Color32(Channel(r, localTime, fadeIn), Channel(g, localTime, fadeIn), Channel(b, localTime, fadeIn), Channel(a, localTime, fadeIn));
        }

        private static byte Channel(T_AC451CA3 curve, float localTime, float fadeIn)
        {
            // The value is rounded and clamped before the cast, so 300 gives 255, not a wrapped
            // byte. For example, 200 at fade 0.5 gives 100. A fade of 0 zeroes alpha too.
            return (byte)Mathf.Clamp(Mathf.RoundToInt(Evaluate(curve, localTime) * fadeIn), 0, 255);
        }
    }
}
