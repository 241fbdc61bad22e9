using System.Collections.Generic;

/// <summary>
/// First-in first-out queue of save or load entries. The front entry is the one in progress, so
/// Peek on an empty queue gives null instead of throwing.
/// </summary>
public class SaveDataQueue<T> where T : class
{
	private Queue<T> m_entries = new Queue<T>();

	public int Count
	{
		get { return m_entries.Count; }
	}

	public void Enqueue(T entry)
	{
		m_entries.Enqueue(entry);
	}

	public T Peek()
	{
		return m_entries.Count > 0 ? m_entries.Peek() : null;
	}

	public T Dequeue()
	{
		return m_entries.Count > 0 ? m_entries.Dequeue() : null;
	}
}
