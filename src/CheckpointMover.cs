/*
 * Moves the object along the checkpoint transforms at m_speed, segment by segment, and jumps back
 * to the first checkpoint after the last segment. It can start at a random point on the path, and
 * can wait a random time before each new loop.
 */
using System;
using UnityEngine;

public class CheckpointMover : MonoBehaviour
{
	private void Start()
	{
		if (m_randomStart)
		{
			m_segment = 0;
			if (m_checkPoints.Length > 2)
			{
				// The int Range excludes its max, so the segment lies in 0..Length-2 and segment+1
				// stays valid.
				m_segment = UnityEngine.Random.Range(0, m_checkPoints.Length - 1);
			}
			float t = UnityEngine.Random.Range(0f, 1f);
			m_position = Vector3.Lerp(m_checkPoints[m_segment].position, m_checkPoints[m_segment + 1].position, t);
			UpdateSegmentDuration();
			// Segment time matches the lerp fraction, so Update continues from the same spot.
			m_segmentTime = m_segmentDuration * t;
		}
		else
		{
			m_segment = 0;
			m_position = m_checkPoints[0].position;
			UpdateSegmentDuration();
			m_segmentTime = 0f;
		}
	}

	private void UpdateSegmentDuration()
	{
		Vector3 delta = m_checkPoints[m_segment + 1].position - m_checkPoints[m_segment].position;
		float magnitude = delta.magnitude;
		// Seconds needed to cross the current segment at m_speed.
		m_segmentDuration = magnitude / m_speed;
	}

	private void Update()
	{
		if (m_loopDelay > 0f)
		{
			m_loopDelay -= Time.deltaTime;
			return;
		}
		m_segmentTime += Time.deltaTime;
		if (m_segmentTime > m_segmentDuration)
		{
			// Leftover time is carried over; the modulo wraps, so 4 checkpoints give segments
			// 0..2, and segment 2 is followed by segment 0.
			m_segmentTime -= m_segmentDuration;
			m_segment++;
			m_segment %= m_checkPoints.Length - 1;
			UpdateSegmentDuration();
			if (m_segment == 0)
			{
				// The delay is drawn only when a new loop begins, and it holds the object in place
				// for that long.
				m_loopDelay = UnityEngine.Random.Range(m_loopDelayRange.x, m_loopDelayRange.y);
			}
		}
		float t = m_segmentTime / m_segmentDuration;
		m_position = Vector3.Lerp(m_checkPoints[m_segment].position, m_checkPoints[m_segment + 1].position, t);
		transform.position = m_position;
	}

	public Transform[] m_checkPoints;

	public bool m_randomStart;

	[Tooltip("Min and max time to wait before starting a new loop. Set both values to 0 to prevent any delay")]
	public Vector2 m_loopDelayRange = Vector2.zero;

	public float m_speed;

	private float m_loopDelay;

	private int m_segment;

	private Vector3 m_position;

	private float m_segmentDuration;

	private float m_segmentTime;
}
