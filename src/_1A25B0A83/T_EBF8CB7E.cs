using UnityEngine;

namespace _1A25B0A83
{
	/// <summary>
	/// Comparisons that treat values within epsilon of each other as equal.
	/// </summary>
	public static class T_EBF8CB7E
	{
		public static bool FloatEqual(float a, float b, float epsilon)
		{
			// The test is inclusive, so an epsilon of 0 means exact equality. NaN never compares
			// equal.
			return Mathf.Abs(a - b) <= epsilon;
		}

		public static bool FloatGreaterThanOrEqualTo(float a, float b, float epsilon)
		{
			return a > b || FloatEqual(a, b, epsilon);
		}

		public static bool FloatLessThanOrEqualTo(float a, float b, float epsilon)
		{
			return a < b || FloatEqual(a, b, epsilon);
		}

		public static bool Vector3Equal(Vector3 a, Vector3 b, float epsilon)
		{
			return FloatEqual(a.x, b.x, epsilon) && FloatEqual(a.y, b.y, epsilon) && FloatEqual(a.z, b.z, epsilon);
		}

		public static bool QuaternionEqual(Quaternion a, Quaternion b, float epsilon)
		{
			// The comparison is per component, so q and -q, the same rotation, compare unequal.
			return FloatEqual(a.x, b.x, epsilon) && FloatEqual(a.y, b.y, epsilon) && FloatEqual(a.z, b.z, epsilon) && FloatEqual(a.w, b.w, epsilon);
		}
	}
}
