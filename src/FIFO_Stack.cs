using System.Collections.Generic;

/// <summary>
/// Queue that also takes items at its front: Enqueue adds at the back, Push at the front, and
/// Dequeue takes from the front.
/// </summary>
public class FIFO_Stack<T>
{
	private LinkedList<T> m_items = new LinkedList<T>();

	public int Count
	{
		get
		{
			return m_items.Count;
		}
	}

	public void Enqueue(T item)
	{
		m_items.AddLast(item);
	}

	public void Push(T item)
	{
		m_items.AddFirst(item);
	}

	public T Dequeue()
	{
		T item = m_items.First.Value;
		m_items.RemoveFirst();
		return item;
	}
}
