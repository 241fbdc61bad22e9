using UnityEngine;

/// <summary>
/// Basically just keeps track of what objects are selected (for both highlighting and interacting)
/// </summary>

public class T_A8FCC1F5 : MonoBehaviour
{
	public bool m_isSelected = false;
	
	protected bool	m_oldSelectedValue = false;

	
	public void UISelect(bool selected)
	{
		m_isSelected = selected;
	}
	
	protected virtual void Start()
	{
		
	}
	
	protected virtual void Update()
	{
		// Keeps last frame's value so subclasses can compare it against m_isSelected.
		m_oldSelectedValue = m_isSelected;
	}
	
	
}
