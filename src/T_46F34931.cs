/*
 * Makes an object jitter by cycling its local position through a base point and three fixed
 * offsets from it, one step every 0.3 seconds. SetPosition rebuilds the four points around a new
 * base and starts at a random point with a random first delay, so several instances don't move in
 * step.
 */
using System;
using UnityEngine;

public class T_46F34931 : MonoBehaviour
{
	private static Vector3[] s_offsets = new Vector3[]
	{
		Vector3.zero,
		new Vector3(1f, 0f),
		new Vector3(6f, -5f),
		new Vector3(-5f, -5f)
	};

	private Vector3[] m_positions = new Vector3[4];

	private T_3A129DE7 m_timer = new T_3A129DE7();

	private int m_positionIndex;

	private const int c_positionCount = 4;

	private const float c_stepTime = 0.3f;

	public void Awake()
	{
		SetPosition(base.transform.localPosition);
	}

	public void Update()
	{
		m_timer.Update(Time.deltaTime);
		if (m_timer.IsElapsed)
		{
			// Wraps 3 back to 0, so the base position recurs every fourth step.
			m_positionIndex = (m_positionIndex + 1) % 4;
			base.transform.localPosition = m_positions[m_positionIndex];
			m_timer.Reset();
			m_timer.Init(c_stepTime);
			m_timer.Start();
		}
	}

	public void SetPosition(Vector3 position)
	{
		m_positions[0] = position;
		m_positions[1] = m_positions[0] + s_offsets[1];
		m_positions[2] = m_positions[0] + s_offsets[2];
		m_positions[3] = m_positions[0] + s_offsets[3];

		m_positionIndex = UnityEngine.Random.Range(0, 4);
		base.transform.localPosition = m_positions[m_positionIndex];
		m_timer.Init(UnityEngine.Random.Range(0f, c_stepTime));
		m_timer.Start();
	}
}
