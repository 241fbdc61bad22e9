using UnityEngine;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed rotation: Euler angle curves; the fade slerps from identity.
    /// </summary>
    public class T_97607079 : T_9A08F5D2
    {
        public T_AC451CA3 x { get; set; }

        public T_AC451CA3 y { get; set; }

        public T_AC451CA3 z { get; set; }

        public override bool ImplementsQuatFrame()
        {
            return true;
        }

        public override Quaternion GetQuatFrame(float localTime, float fadeIn)
        {
            // Quaternion.Euler applies z, then x, then y.
            Quaternion rotation = Quaternion.Euler(Evaluate(x, localTime), Evaluate(y, localTime), Evaluate(z, localTime));
            // For example, a fade of 0.5 on a 90° yaw gives 45°.
            return Quaternion.Slerp(Quaternion.identity, rotation, fadeIn);
        }
    }
}
