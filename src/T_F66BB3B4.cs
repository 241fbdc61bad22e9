using UnityEngine;

/// <summary>
/// Sprite-sheet animation: steps through m_totalFrames cells of a sheet of m_columns columns at
/// m_framesPerSecond (negative plays backwards); LockFrame holds one frame (-1 plays).
/// </summary>
public class T_F66BB3B4 : MonoBehaviour
{
	public float m_framesPerSecond = 12f;
	public int m_totalFrames = 1;
	public int m_columns = 1;
	public int m_rows = 1;
	public int m_lockFrame = -1;

	private float m_frameTime;
	private int m_currentFrame;
	private Renderer m_renderer;

	public float FramesPerSecond
	{
		get
		{
			return m_framesPerSecond;
		}
		set
		{
			m_framesPerSecond = value;
		}
	}

	public int LockFrame
	{
		get
		{
			return m_lockFrame;
		}
		set
		{
			m_lockFrame = value;
		}
	}

	public int GetCurrentFrame()
	{
		return m_currentFrame;
	}

	public void SetCurrentFrame(int frame)
	{
		m_currentFrame = Wrap(frame);
		// Frame time is kept in step so that playback continues from the frame that was set.
		m_frameTime = m_currentFrame;
		ApplyFrame();
	}

	void Start()
	{
		m_renderer = GetComponent<Renderer>();
		ApplyFrame();
	}

	void Update()
	{
		if (m_lockFrame >= 0)
		{
			m_currentFrame = Wrap(m_lockFrame);
			m_frameTime = m_currentFrame;
		}
		else
		{
			m_frameTime += Time.deltaTime * m_framesPerSecond;
			m_currentFrame = Wrap(Mathf.FloorToInt(m_frameTime));
			// Only the wrapped frame and its fraction are kept, so frame time stays within
			// 0..total. For example, 12.4 with 12 frames becomes 0.4.
			m_frameTime = m_currentFrame + (m_frameTime - Mathf.Floor(m_frameTime));
		}
		ApplyFrame();
	}

	private int Wrap(int frame)
	{
		int total = Mathf.Max(1, m_totalFrames);
		// C# % keeps the sign of the dividend, so total is added back. For example, -1 with 12
		// frames gives 11.
		return ((frame % total) + total) % total;
	}

	private void ApplyFrame()
	{
		if (m_renderer == null || m_renderer.material == null)
		{
			return;
		}

		int columns = Mathf.Max(1, m_columns);
		int rows = Mathf.Max(1, m_rows);
		// Frame 0 is the top-left cell. For example, frame 5 with 4 columns and 2 rows gives
		// column 1 and row 1, so the offset is (0.25, 0).
		Vector2 offset = new Vector2((m_currentFrame % columns) / (float)columns, 1f - (m_currentFrame / columns + 1) / (float)rows);
		m_renderer.material.SetTextureOffset("_MainTex", offset);
	}
}
