using System;
using UnityEngine;

/// <summary>
/// Seeded fractal noise: a hybrid multifractal (octaves of 2D gradient noise, each weighted by the
/// octaves before it) used for camera shake. The same seed gives the same values on every run.
/// </summary>
public class T_2BEF8C3A
{
	private int[] m_permutation = new int[512];
	private float[] m_exponents;
	private float m_lacunarity;
	private float m_octaves;

	public T_2BEF8C3A(int seed, float H, float lacunarity, float octaves)
	{
		m_lacunarity = lacunarity;
		m_octaves = octaves;

		// Spectral weight of each octave: frequency to the power -H.
		m_exponents = new float[(int)octaves + 1];
		float frequency = 1.0f;
		for (int i = 0; i < m_exponents.Length; i++)
		{
			m_exponents[i] = Mathf.Pow(frequency, -H);
			frequency *= lacunarity;
		}

		System.Random random = new System.Random(seed);
		int[] source = new int[256];
		for (int i = 0; i < 256; i++)
		{
			source[i] = i;
		}
		for (int i = 255; i > 0; i--)
		{
			int j = random.Next(i + 1);
			int swap = source[i];
			source[i] = source[j];
			source[j] = swap;
		}
		for (int i = 0; i < 512; i++)
		{
			m_permutation[i] = source[i & 255];
		}
	}

	public float HybridMultifractal(float x, float y, float offset)
	{
		float result = (Noise(x, y) + offset) * m_exponents[0];
		float weight = result;
		x *= m_lacunarity;
		y *= m_lacunarity;

		int i = 1;
		for (; weight > 0.001f && i < (int)m_octaves; i++)
		{
			if (weight > 1.0f)
			{
				weight = 1.0f;
			}
			float signal = (Noise(x, y) + offset) * m_exponents[i];
			result += weight * signal;
			weight *= signal;
			x *= m_lacunarity;
			y *= m_lacunarity;
		}

		// The fraction of the last octave is added unweighted.
		float remainder = m_octaves - (int)m_octaves;
		if (remainder > 0.0f)
		{
			result += remainder * Noise(x, y) * m_exponents[i];
		}
		return result;
	}

	// 2D gradient noise in about -1..1.
	private float Noise(float x, float y)
	{
		int xi = (int)Math.Floor(x);
		int yi = (int)Math.Floor(y);
		float xf = x - xi;
		float yf = y - yi;
		xi &= 255;
		yi &= 255;
		float u = Fade(xf);
		float v = Fade(yf);
		int aa = m_permutation[m_permutation[xi] + yi];
		int ab = m_permutation[m_permutation[xi] + yi + 1];
		int ba = m_permutation[m_permutation[xi + 1] + yi];
		int bb = m_permutation[m_permutation[xi + 1] + yi + 1];
		float x1 = Mathf.Lerp(Gradient(aa, xf, yf), Gradient(ba, xf - 1.0f, yf), u);
		float x2 = Mathf.Lerp(Gradient(ab, xf, yf - 1.0f), Gradient(bb, xf - 1.0f, yf - 1.0f), u);
		return Mathf.Lerp(x1, x2, v);
	}

	private static float Fade(float t)
	{
		return t * t * t * (t * (t * 6.0f - 15.0f) + 10.0f);
	}

	private static float Gradient(int hash, float x, float y)
	{
		switch (hash & 7)
		{
			case 0: return x + y;
			case 1: return -x + y;
			case 2: return x - y;
			case 3: return -x - y;
			case 4: return x;
			case 5: return -x;
			case 6: return y;
			default: return -y;
		}
	}
}
