using System.Collections.Generic;

/// <summary>
/// Pool that hands out linked-list nodes: reserved nodes move into ActiveObjects and freed ones
/// move back, so nothing is allocated once the pool is warm. An empty pool creates a new node.
/// </summary>
public class T_84BBCC44<T> where T : new()
{
	private LinkedList<T> m_activeObjects = new LinkedList<T>();
	private LinkedList<T> m_freeObjects = new LinkedList<T>();

	public LinkedList<T> ActiveObjects
	{
		get { return m_activeObjects; }
	}

	public void Init(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			m_freeObjects.AddLast(new T());
		}
	}

	public LinkedListNode<T> ReserveObject()
	{
		LinkedListNode<T> node = m_freeObjects.First;
		if (node != null)
		{
			m_freeObjects.RemoveFirst();
		}
		else
		{
			node = new LinkedListNode<T>(new T());
		}

		m_activeObjects.AddLast(node);
		return node;
	}

	public void FreeObject(LinkedListNode<T> node)
	{
		if (node.List == m_activeObjects)
		{
			m_activeObjects.Remove(node);
			m_freeObjects.AddLast(node);
		}
	}

	public void FreeAll()
	{
		while (m_activeObjects.First != null)
		{
			LinkedListNode<T> node = m_activeObjects.First;
			m_activeObjects.RemoveFirst();
			m_freeObjects.AddLast(node);
		}
	}
}
