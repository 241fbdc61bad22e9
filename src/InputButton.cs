/*
 * Links each button to its four neighbours for directional navigation; GetNextButton maps 0 up, 1
 * right, 2 down, 3 left, and any other value to null.
 */
using UnityEngine;

public class InputButton : T_9E2FDFCF
{
	[HideInInspector]
	public int m_index = -1;
	public InputButton m_upButton;
	public InputButton m_rightButton;
	public InputButton m_downButton;
	public InputButton m_leftButton;

	public InputButton GetNextButton(int direction)
	{
		switch (direction)
		{
		case 0:
			return this.m_upButton;
		case 1:
			return this.m_rightButton;
		case 2:
			return this.m_downButton;
		case 3:
			return this.m_leftButton;
		default:
			return null;
		}
	}
}
