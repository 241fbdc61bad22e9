/*
 * At random intervals sets every assigned light to a random intensity and, if colors are given, to
 * one random color shared by all of them. The countdown holds while the game is paused but runs
 * when no T_A6E913D1 instance exists.
 */
using System;
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	private void Start()
	{
		m_flickerTimer = UnityEngine.Random.Range(m_flickerDelayMinMax.x, m_flickerDelayMinMax.y);
	}

	private void Update()
	{
		if (T_A6E913D1.Instance == null || !T_A6E913D1.Instance.Paused)
		{
			m_flickerTimer -= Time.deltaTime;
		}
		if (m_flickerTimer <= 0f)
		{
			m_flickerTimer = UnityEngine.Random.Range(m_flickerDelayMinMax.x, m_flickerDelayMinMax.y);
			m_intensity = UnityEngine.Random.Range(m_intensityMinMax.x, m_intensityMinMax.y);
			bool useColor = false;
			Color color = Color.white;
			if (m_colors.Length > 0)
			{
				useColor = true;
				// The int Range excludes its max, so the index stays within m_colors.
				color = m_colors[UnityEngine.Random.Range(0, m_colors.Length)];
			}
			for (int i = 0; i < m_lights.Length; i++)
			{
				// Empty slots in the array are skipped.
				if (m_lights[i] != null)
				{
					m_lights[i].intensity = m_intensity;
					if (useColor)
					{
						m_lights[i].color = color;
					}
				}
			}
		}
	}

	public Vector2 m_intensityMinMax;

	public Vector2 m_flickerDelayMinMax;

	public Light[] m_lights;

	public Color[] m_colors;

	public float m_speed;

	private float m_flickerTimer;

	private float m_intensity;
}
