using UnityEngine;

/// <summary>
/// Stopwatch on real time: Start restarts it, Elapsed tells whether the given seconds have passed
/// since.
/// </summary>
public class TimerObject
{
	private float m_startTime;

	public void Start()
	{
		m_startTime = Time.realtimeSinceStartup;
	}

	public bool Elapsed(float seconds)
	{
		return Time.realtimeSinceStartup - m_startTime >= seconds;
	}
}
