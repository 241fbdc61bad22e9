using _15C6DD6D9;
using _169E4A3E;

/// <summary>
/// Tool editor bound to a scene object: the object points back at it through m_boundEditor, and
/// the translate gizmo is routed to it.
/// </summary>
public class T_D5646611
{
	protected T_4B84CB26 m_boundData;

	protected T_145450CB m_translateManipulator;

	protected int m_translateIndex;

	protected bool m_enabled = true;

	public T_4B84CB26 BoundDataObject
	{
		get { return m_boundData; }
	}

	public void BoundData(T_4B84CB26 data)
	{
		m_boundData = data;
	}

	public void Bind(T_4B84CB26 data)
	{
		data.m_boundEditor = this;
	}

	public virtual void BindTranslateManipulator(T_145450CB manipulator, int index)
	{
		m_translateManipulator = manipulator;
		m_translateIndex = index;
	}

	public void Enable(bool enable)
	{
		m_enabled = enable;
	}
}
