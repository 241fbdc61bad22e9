/// <summary>
/// Countdown timer driven by the caller's Update(dt): it counts only while running and is
/// elapsed once the counted time reaches the time set by Init.
/// </summary>
public class T_3A129DE7
{
	private float m_timeSet = 0f;
	private float m_timeElapsed = 0f;
	private bool m_running = false;

	public bool Running
	{
		get { return m_running; }
	}

	public bool IsElapsed
	{
		get { return m_timeElapsed >= m_timeSet; }
	}

	public float Percent
	{
		get { return (m_timeSet > 0f) ? (m_timeElapsed / m_timeSet) : 1f; }
	}

	public float TimeElapsed
	{
		get { return m_timeElapsed; }
	}

	public float TimeSet
	{
		get { return m_timeSet; }
	}

	public void Init(float seconds)
	{
		m_timeSet = seconds;
		m_timeElapsed = 0f;
	}

	public void Start()
	{
		m_running = true;
	}

	public void Stop()
	{
		m_running = false;
	}

	public void Reset()
	{
		m_running = false;
		m_timeElapsed = 0f;
	}

	public void Restart(float startTime = 0f)
	{
		m_timeElapsed = startTime;
		m_running = true;
	}

	public void Update(float deltaTime)
	{
		if (m_running)
		{
			m_timeElapsed += deltaTime;
		}
	}
}
