/// <summary>
/// Growable list that exposes its buffer and size; Clear keeps the buffer for reuse.
/// </summary>
public class FastList<T>
{
	public T[] buffer;
	public int size = 0;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] newBuffer = new T[(buffer == null) ? 32 : buffer.Length * 2];
			if (buffer != null && size > 0)
			{
				buffer.CopyTo(newBuffer, 0);
			}
			buffer = newBuffer;
		}

		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		return buffer != null && System.Array.IndexOf(buffer, item, 0, size) >= 0;
	}

	public void Clear()
	{
		size = 0;
	}
}
