using System.Collections.Generic;
using UnityEngine;

namespace _19480244B
{
	/// <summary>
	/// Weighted sums of keyframe values: each value times its weight, added up. Values past the
	/// end of the weight list count nothing.
	/// </summary>
	public static class T_DBF67E56
	{
		public static float Blend(List<float> values, List<float> weights)
		{
			float result = 0f;
			for (int i = 0; i < values.Count && i < weights.Count; i++)
			{
				result += values[i] * weights[i];
			}
			return result;
		}

		public static Vector3 Blend(List<Vector3> values, List<float> weights)
		{
			Vector3 result = Vector3.zero;
			for (int i = 0; i < values.Count && i < weights.Count; i++)
			{
				result += values[i] * weights[i];
			}
			return result;
		}
	}
}
