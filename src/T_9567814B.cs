using System.Collections.Generic;

/// <summary>
/// Pool of plain objects created up front by Init; reserved objects are kept in ActiveObjects
/// until they are freed. An empty pool creates a new object.
/// </summary>
public class T_9567814B<T> where T : new()
{
	private LinkedList<T> m_activeObjects = new LinkedList<T>();
	private Stack<T> m_freeObjects = new Stack<T>();

	public LinkedList<T> ActiveObjects
	{
		get { return m_activeObjects; }
	}

	public void Init(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			m_freeObjects.Push(new T());
		}
	}

	public T ReserveObject()
	{
		T obj = (m_freeObjects.Count > 0) ? m_freeObjects.Pop() : new T();
		m_activeObjects.AddLast(obj);
		return obj;
	}

	public void FreeObject(T obj)
	{
		if (m_activeObjects.Remove(obj))
		{
			m_freeObjects.Push(obj);
		}
	}

	public void FreeAll()
	{
		foreach (T obj in m_activeObjects)
		{
			m_freeObjects.Push(obj);
		}

		m_activeObjects.Clear();
	}
}
