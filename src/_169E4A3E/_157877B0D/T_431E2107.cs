using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed Vector3: one curve per axis, scaled by the fade.
    /// </summary>
    public class T_431E2107 : T_9A08F5D2
    {
        public T_AC451CA3 x { get; set; }

        public T_AC451CA3 y { get; set; }

        public T_AC451CA3 z { get; set; }

        public override bool ImplementsVector3Frame()
        {
            return true;
        }

        public override Vector3 GetVector3Frame(float localTime, float fadeIn)
        {
            return new Vector3(Evaluate(x, localTime), Evaluate(y, localTime), Evaluate(z, localTime)) * fadeIn;
        }
    }
}
