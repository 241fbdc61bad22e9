namespace _15C6DD6D9
{
	/// <summary>
	/// Translate gizmo of the tool viewer, bound to one field of a member of a component (an index
	/// of -1 meaning the whole value).
	/// </summary>
	public class T_145450CB
	{
		public object m_component;
		public string m_memberName;
		public string m_fieldName;
		public int m_index = -1;

		public void BindToComponent(object component, string memberName, string fieldName, int index)
		{
			m_component = component;
			m_memberName = memberName;
			m_fieldName = fieldName;
			m_index = index;
		}
	}
}
