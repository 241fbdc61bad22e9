using UnityEngine;

namespace _169E4A3E
{
    /// <summary>
    /// Keyed curve: key times x, values fx and slopes fx1, evaluated as a cubic Hermite spline
    /// between keys and held flat before the first key and after the last one.
    /// </summary>
    public class T_AC451CA3
    {
        public float[] x { get; set; }

        public float[] fx { get; set; }

        public float[] fx1 { get; set; }

        public float EvaluateCurve(float time)
        {
            if (fx == null || fx.Length == 0)
            {
                return 0f;
            }
            int last = fx.Length - 1;
            if (x == null || last == 0 || time <= x[0])
            {
                return fx[0];
            }
            if (time >= x[last])
            {
                return fx[last];
            }
            int i = 0;
            while (i < last - 1 && time >= x[i + 1])
            {
                i++;
            }
            float h = x[i + 1] - x[i];
            float s = (time - x[i]) / h;
            float s2 = s * s;
            float s3 = s2 * s;
            float slope0 = (fx1 != null && i < fx1.Length) ? fx1[i] : 0f;
            float slope1 = (fx1 != null && i + 1 < fx1.Length) ? fx1[i + 1] : 0f;
            return (2f * s3 - 3f * s2 + 1f) * fx[i] + (s3 - 2f * s2 + s) * h * slope0 + (-2f * s3 + 3f * s2) * fx[i + 1] + (s3 - s2) * h * slope1;
        }
    }
}
