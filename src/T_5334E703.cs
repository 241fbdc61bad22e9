using System;

/// <summary>
/// A panel item that can be dragged onto another: while it is dragged it is ObjectDragging, and a
/// drop target may take it once (m_dropAllowed).
/// </summary>
public class T_5334E703 : PanelInputHandler
{
	public static T_5334E703 ObjectDragging;

	[NonSerialized]
	public bool m_dropAllowed = false;

	public override void OnDragStart()
	{
		base.OnDragStart();
		ObjectDragging = this;
		m_dropAllowed = true;
	}

	public override void OnPress(Boolean isPressed)
	{
		base.OnPress(isPressed);
		if (!isPressed && ObjectDragging == this)
		{
			ObjectDragging = null;
			m_dropAllowed = false;
		}
	}
}
