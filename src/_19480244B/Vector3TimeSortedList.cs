/*
 * Does the same lookup as FloatTimeSortedList, but for Vector3 keys. It adds an AddPoint overload
 * that wraps a time and value in a T_AC267A21 and passes it to the base AddPoint. When the upper
 * key of a segment is flagged IgnoreInterpolate, the lower key's value is held instead of blended.
 */
using System.Collections.Generic;
using UnityEngine;

namespace _19480244B
{
	public class Vector3TimeSortedList : AnimCurveBlock<T_AC267A21>
	{

		public Vector3TimeSortedList()
		{
		}

		public Vector3 GetInterpolatedValueAtTime(float time)
		{
			Vector3 result;
			T_AC267A21 previous = base._coordinates[0];
			T_AC267A21 next = base._coordinates[0];
			// At or after the last key, the curve holds its final value.
			if (base._coordinates[base._coordinates.Count - 1].Time <= time)
			{
				return base._coordinates[base._coordinates.Count - 1].Value;
			}
			// Times less than 0.0333333351 after the first key, including times before it, return
			// the first value without searching.
			if (time - previous.Time >= 0.0333333351f)
			{
				int index = 1;
				while (index < base._coordinates.Count)
				{
					if (base._coordinates[index].Time >= time)
					{
						next = base._coordinates[index];
						break;
					}
					else
					{
						previous = base._coordinates[index];
						index++;
					}
				}
				// A flagged upper key makes the segment a step. Example: with keys at t=1 and t=3
				// and the second flagged, any time between them returns the t=1 value.
				if (previous != null && (next == null || next.IgnoreInterpolate))
				{
					return previous.Value;
				}
				if (previous != null && next != null)
				{
					float duration = next.Time - previous.Time;
					float inverseDuration = 1f / duration;
					List<Vector3> values = new List<Vector3>();
					List<float> weights = new List<float>();
					values.Add(previous.Value);
					values.Add(next.Value);
					float elapsed = time - previous.Time;
					// The weight computed from elapsed time goes to the next value. Example:
					// keys at t=1 and t=3, time=1.5, gives 0.75 on previous and 0.25 on next.
					float secondWeight = elapsed * inverseDuration;
					float firstWeight = 1f - secondWeight;
					weights.Add(firstWeight);
					weights.Add(secondWeight);
					result = T_DBF67E56.Blend(values, weights);
				}
				else
				{
					result = Vector3.zero;
				}
			}
			else
			{
				result = previous.Value;
			}
			return result;
		}

		/// <summary>
		/// Lookups expect keys in ascending time order.
		/// </summary>
		public void AddPoint(float time, Vector3 value)
		{
			T_AC267A21 point = new T_AC267A21()
			{
				Time = time,
				Value = value
			};
			base.AddPoint(point);
		}
	}
}
