using System.Collections.Generic;

namespace _169E4A3E._157877B0D
{
    /// <summary>
    /// Keyed float list: one curve per element, each scaled by the fade. Every frame is a new list,
    /// as callers weight it in place.
    /// </summary>
    public class T_A9D5F2ED : T_9A08F5D2
    {
        public List<T_AC451CA3> values { get; set; }

        public override bool ImplementsFloatListFrame()
        {
            return true;
        }

        public override List<float> GetFloatListFrame(float localTime, float fadeIn)
        {
            List<float> frame = new List<float>();
            if (values != null)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    frame.Add(Evaluate(values[i], localTime) * fadeIn);
                }
            }
            return frame;
        }
    }
}
