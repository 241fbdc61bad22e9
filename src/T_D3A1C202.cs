/// <summary>
/// Angle helpers for a full turn of range (2*pi for radians, 360 for degrees).
/// </summary>
public static class T_D3A1C202
{
	/// <summary>
	/// Wraps the angle into [0, range).
	/// </summary>
	public static float NormalizeAngle(float angle, float range)
	{
		angle %= range;
		if (angle < 0f)
		{
			angle += range;
		}

		return angle;
	}

	/// <summary>
	/// The signed shortest turn from one angle to the other, in [-range/2, range/2).
	/// </summary>
	public static float MinimumAngle(float from, float to, float range)
	{
		float delta = NormalizeAngle(to - from, range);
		if (delta >= range * 0.5f)
		{
			delta -= range;
		}

		return delta;
	}
}
