/*
 * Turns press, hover, click, drag and drop notifications into calls on whichever callback fields
 * are set. Each call passes the handler itself, so one listener can serve many panels. It also
 * counts how long a press lasts and reports it as a hold once the threshold passes. Press, drag
 * and hold timing share state: a drag pauses hold timing, and releasing the press ends any drag.
 */
using System;
using UnityEngine;

//Component that handles generic mouse related functions about the panel
public class PanelInputHandler : MonoBehaviour {
	[HideInInspector] public int m_id;
	/// <summary>
	/// Data bound to this panel; ItemCarousel compares it by reference to find items and to reject
	/// duplicates.
	/// </summary>
	[HideInInspector] public object m_storedData;
		
	//callback functions
	public Action<PanelInputHandler> m_clickedCallback;
	public Action<PanelInputHandler> m_selectCallback;
	public Action<PanelInputHandler> m_doubleClickedCallback;
    public Action<Boolean, PanelInputHandler> m_hoverCallback;
    public Action<Boolean, PanelInputHandler> m_pressCallback;
	public Action<PanelInputHandler> m_holdCallback;
	
	public Action<PanelInputHandler> m_dragBeginCallback;
	public Action<Vector2, PanelInputHandler> m_dragCallback;

	public Action<PanelInputHandler> m_dragOverCallback;
	public Action<PanelInputHandler> m_dragOutCallback;
	public Action<PanelInputHandler> m_dragEndCallback;
	public Action<GameObject, PanelInputHandler> m_dropCallback;
	const float m_defaultHoldTime = 0.15f;
	protected Boolean m_pressed, m_dragging;
	/// <summary>
	/// m_holdTime grows while the panel is pressed, and IsHeld compares it with m_reqHoldTime.
	/// </summary>
	protected float m_reqHoldTime = m_defaultHoldTime, m_holdTime;

    //Optional override to cut down on the amount of time it takes to be
    //considered a hold instead of a press
    public float m_reqHoldTimeOverride = -1;

	protected UnityEngine.Collider m_collider;

	public Boolean IsPressed {get{return m_pressed;} }
	public Boolean IsHeld {get{return m_holdTime >= m_reqHoldTime;}}
	public virtual void Awake()
	{
		// Any override above -1 replaces the 0.15 s default, so an override of 0 makes a press
		// count as held at once.
		if(m_reqHoldTimeOverride > -1)
		{
			m_reqHoldTime = m_reqHoldTimeOverride;
		}
		m_collider = GetComponent<UnityEngine.Collider>();
	}
	
	/// <summary>
	/// Once the threshold is reached, the hold callback fires every frame until release or a drag
	/// starts. At 60 fps the default 0.15 s is reached around the ninth frame.
	/// </summary>
	public virtual void Update()
	{
		if(m_pressed && !m_dragging)
		{
			m_holdTime += Time.deltaTime;
			if(m_holdTime >= m_reqHoldTime)
			{
				if(m_holdCallback != null)
				{
					m_holdCallback(this);
				}
			}
		}
		else
		{
			m_holdTime = 0;
		}
	}

	public virtual void UpdateAcceptingInput(Boolean acceptingInput)
	{
		if (m_collider != null)
			m_collider.enabled = acceptingInput;
	}
    public virtual void OnClick()
    {
        if (m_clickedCallback != null)
        {
            m_clickedCallback(this);
        }
    }

    public virtual void OnSelect()
    {
        if (m_selectCallback != null)
        {
            m_selectCallback(this);
        }
    }

    public virtual void OnDoubleClick()
    {

        if (m_doubleClickedCallback != null)
        {
            m_doubleClickedCallback(this);
        }
    }

    public virtual void OnHover(Boolean isOver)
    {
        if (m_hoverCallback != null)
        {
            m_hoverCallback(isOver, this);
        }

        // Hover while held also fires the hold callback, in addition to Update.
        if (IsHeld)
        {
            if (m_holdCallback != null)
            {
                m_holdCallback(this);
            }
        }
    }

    public virtual void OnPress(Boolean isPressed)
    {
        // The callback runs before m_pressed changes, so IsPressed inside it still shows the
        // previous state.
        if (m_pressCallback != null)
        {
            m_pressCallback(isPressed, this);
        }

        m_pressed = isPressed;

        if (!isPressed)
        {
            m_dragging = false;
        }
    }

    public virtual void OnDragStart()
    {
        if (m_dragBeginCallback != null)
        {
            m_dragBeginCallback(this);
        }

        // From the next frame, Update stops hold timing and resets it.
        m_dragging = true;
    }
    
    public virtual void OnDrag(Vector2 delta)
    {
        if (m_dragCallback != null)
        {
            m_dragCallback(delta, this);
        }
    }

    public virtual void OnDragOver()
    {
        if (m_dragOverCallback != null)
        {
            m_dragOverCallback(this);
        }
    }

    public virtual void OnDragOut()
    {
        if (m_dragOutCallback != null)
        {
            m_dragOutCallback(this);
        }
    }

    public virtual void OnDragEnd()
    {
        if (m_dragEndCallback != null)
        {
            m_dragEndCallback(this);
        }

        m_dragging = false;
    }

    //when another item is dropped onto this one
    public virtual void OnDrop(GameObject droppedObject)
    {
        // A drop counts only if the dropped object carries T_5334E703 with m_dropAllowed set.
        // Clearing the flag keeps a second target from taking the same drop.
        T_5334E703 draggable = droppedObject.GetComponent<T_5334E703>();

        if (draggable != null && draggable.m_dropAllowed)
        {
            if (m_dropCallback != null)
            {
                m_dropCallback(droppedObject, this);
            }

            draggable.m_dropAllowed = false;
        }

        // The dragged object's press is released whether or not the drop was accepted.
        if (T_5334E703.ObjectDragging != null)
        {
            T_5334E703.ObjectDragging.OnPress(false);
        }
    }

    public virtual void OnDisable()
    {
        // Clears the press and hold state so a re-enabled panel does not resume an old hold.
        m_pressed = false;
        m_holdTime = 0;
    }
}
