using System.Collections.Generic;

namespace _19480244B
{
	/// <summary>
	/// Lip-sync track of a prerecorded dialogue line: keyframes in time order.
	/// </summary>
	public class T_760B8346
	{
		public List<T_E6DC38C8> Frames { get; set; }

		/// <summary>
		/// The keyframes around time and how far time is from left to right (0..1). Before the
		/// first keyframe left is -1; from the last one on right is -1 and t is 0.
		/// </summary>
		public void GetInterpFrames(float time, out int left, out int right, out float t)
		{
			left = -1;
			right = -1;
			t = 0f;
			if (Frames == null || Frames.Count == 0)
			{
				return;
			}
			int next = 0;
			while (next < Frames.Count && Frames[next].Time <= time)
			{
				next++;
			}
			left = next - 1;
			if (next >= Frames.Count)
			{
				return;
			}
			right = next;
			if (left >= 0)
			{
				float span = Frames[right].Time - Frames[left].Time;
				t = (span > 0f) ? (time - Frames[left].Time) / span : 0f;
			}
		}
	}
}
