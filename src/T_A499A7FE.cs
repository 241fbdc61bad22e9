/*
 * Lazily creates one shared T_2BEF8C3A with a fixed seed and parameters and samples its
 * HybridMultifractal at a given time. GetVector3 passes a different second argument for each axis.
 */
using UnityEngine;

public class T_A499A7FE
{
	private const int Seed = 2423523;
	private static T_2BEF8C3A noise;

	public static Vector3 GetVector3(float time)
	{
		return new Vector3(Get().HybridMultifractal(time, 15.73f, 0f), Get().HybridMultifractal(time, 63.94f, 0f), Get().HybridMultifractal(time, 25.2f, 0f));
	}

	public static float Get(float time)
	{
		return Get().HybridMultifractal(time * 0.01f, 15.7f, 0.65f);
	}

	private static T_2BEF8C3A Get()
	{
		if (noise == null)
		{
			noise = new T_2BEF8C3A(Seed, 1.27f, 2.04f, 8.36f);
		}

		return noise;
	}
}
