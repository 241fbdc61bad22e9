using System.Collections.Generic;
using UnityEngine;

namespace _169E4A3E
{
	/// <summary>
	/// Bezier path scene object followed by camera and look-at events. The path is a run of cubic
	/// segments in the object's local space: points 0-3 are the first segment, 3-6 the next, and
	/// so on. Points are sampled in world space through the object's instance.
	/// </summary>
	public class T_2C991095 : T_4B84CB26
	{
		public List<Vector3> bezier { get; set; }

		/// <summary>
		/// Position at t01 (0 start, 1 end, clamped) along the whole path, with the unit tangent
		/// there as direction.
		/// </summary>
		public Vector3 GetPointPosWorldSpace(float t01, out Vector3 direction)
		{
			direction = Vector3.zero;
			if (bezier == null || bezier.Count < 4)
			{
				return Instance != null ? Instance.transform.position : Vector3.zero;
			}

			int numSegments = (bezier.Count - 1) / 3;
			float t = Mathf.Clamp01(t01) * numSegments;
			int segment = Mathf.Min((int)t, numSegments - 1);
			t -= segment;

			Vector3 p0 = bezier[segment * 3];
			Vector3 p1 = bezier[segment * 3 + 1];
			Vector3 p2 = bezier[segment * 3 + 2];
			Vector3 p3 = bezier[segment * 3 + 3];
			float u = 1.0f - t;
			Vector3 position = u * u * u * p0 + 3.0f * u * u * t * p1 + 3.0f * u * t * t * p2 + t * t * t * p3;
			Vector3 tangent = 3.0f * u * u * (p1 - p0) + 6.0f * u * t * (p2 - p1) + 3.0f * t * t * (p3 - p2);

			if (Instance != null)
			{
				position = Instance.transform.TransformPoint(position);
				tangent = Instance.transform.TransformDirection(tangent);
			}
			direction = tangent.normalized;
			return position;
		}
	}
}
