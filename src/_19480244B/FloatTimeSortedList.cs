/*
 * Looks up a value on a curve of float keys stored in the AnimCurveBlock base. Times at or after
 * the last key return its value, and times less than 0.0333333351 after the first key return the
 * first value. Otherwise the code finds the pair of keys around the time and blends them with
 * T_DBF67E56.Blend.
 */
using _19480244B;

namespace _19480244B
{
	public class FloatTimeSortedList : AnimCurveBlock<T_4FBFA493<float>>
	{

		public FloatTimeSortedList()
		{
		}

		/// <summary>
		/// Reads _coordinates[0], so the list must hold at least one key. The scan stops at the
		/// first key whose time is at or after the requested time, so it depends on ascending key
		/// times.
		/// </summary>
		public float GetInterpolatedValueAtTime(float time)
		{
			float result;
			T_4FBFA493<float> previous = base._coordinates[0];
			T_4FBFA493<float> next = base._coordinates[0];
			if (base._coordinates[base._coordinates.Count - 1].Time <= time)
			{
				return base._coordinates[base._coordinates.Count - 1].Value;
			}
			// A time before the first key gives a negative difference, so it also takes the
			// first-value branch.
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
				if (previous != null && next == null)
				{
					return previous.Value;
				}
				if (previous != null && next != null)
				{
					float duration = next.Time - previous.Time;
					float inverseDuration = 1f / duration;
					System.Collections.Generic.List<float> values = new System.Collections.Generic.List<float>();
					System.Collections.Generic.List<float> weights = new System.Collections.Generic.List<float>();
					values.Add(previous.Value);
					values.Add(next.Value);
					float elapsed = time - previous.Time;
					// Weights are the remainder for previous and elapsed/duration for next.
					// Example: keys at 0 and 2, time 0.5, gives 0.75 and 0.25.
					float secondWeight = elapsed * inverseDuration;
					float firstWeight = 1f - secondWeight;
					weights.Add(firstWeight);
					weights.Add(secondWeight);
					result = T_DBF67E56.Blend(values, weights);
				}
				else
				{
					result = 0f;
				}
			}
			else
			{
				result = previous.Value;
			}
			return result;
		}
	}
}
