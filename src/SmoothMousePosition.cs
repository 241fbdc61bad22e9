/*
 * Static cursor smoother: setting Position starts a straight-line move from the current smoothed
 * point to the new target, and Update advances it so the move completes in 0.1 s. It also carries
 * the first-press flags MouseManager uses to reset its delta baseline.
 */
using UnityEngine;

public class SmoothMousePosition
{
	private static Vector3 s_start;
	private static Vector3 s_end;
	private static Vector3 s_delta;
	private static Vector3 s_current;

	public static bool s_firstPress = false;
	public static bool s_firstPressReset = false;

	public static Vector3 Position
	{
		get
		{
			return s_current;
		}

		set
		{
			// Starts from the current interpolated point, so retargeting mid-move continues from
			// there without a jump.
			s_start = Position;

			if (s_firstPress == true)
			{
				s_firstPressReset = true;

				s_start = Position;
			}

			s_end = value;

			s_delta = s_end - s_start;
			s_progress = 0f;
		}
	}

	public static void Update(float deltaTime)
	{
		// Progress rises by ten times the frame time and stops at 1. With 0.05 s frames, the point
		// is halfway after one Update and at the target after two.
		s_progress += deltaTime * 10f;
		if (s_progress > 1f)
		{
			s_progress = 1f;
		}

		s_current = s_start + s_delta * s_progress;
	}

	private static float s_progress = 0;
}
