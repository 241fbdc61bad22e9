using _169E4A3E._157877B0D;

/// <summary>
/// Carries the value of a keyed property across the keys of one pass. The scene object weights
/// each key and adds the ones before it, so the value last added is the combined one. List values
/// are not carried (IsValidBuilder is false for them).
/// </summary>
public class T_F37E1BA3
{
	private bool m_valid;

	private T_9A08F5D2.T_F0F4282F m_value = new T_9A08F5D2.T_F0F4282F();

	public T_F37E1BA3(bool valid)
	{
		m_valid = valid;
	}

	public bool IsValidBuilder()
	{
		return m_valid;
	}

	public void Init(T_9A08F5D2.T_F0F4282F value)
	{
		m_value.CopyFrom(value);
	}

	public void Add(T_9A08F5D2.T_F0F4282F value)
	{
		m_value.CopyFrom(value);
	}

	public void GetValue(T_9A08F5D2.T_F0F4282F value)
	{
		value.CopyFrom(m_value);
	}
}
