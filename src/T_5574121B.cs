using System.Reflection;
using UnityEngine;
using _169E4A3E;

/// <summary>
/// Gizmo base: a handle bound to one named property of a scene object. Value reads and writes that
/// property; subclasses turn mouse drags on their axes into new values.
/// </summary>
public class T_5574121B : MonoBehaviour
{
	protected T_FF17406A _1601EDBD5;
	protected T_D5646611 _187BF921D;
	// Name of the bound property, the object holding it (null: the bound editor's scene object) and
	// the element index (-1: the whole value).
	protected string _11AFB3DE9;
	protected object _11DDDB3E4;
	protected int _1C221219D = -1;
	// Set while the value is being read from the target, so it is not written straight back.
	protected bool _129B9E72C;

	private object m_value;

	public object Value
	{
		get { return m_value; }
		set
		{
			m_value = value;
			if (!_129B9E72C && Property() != null)
			{
				Property().SetValue(Target(), value);
			}
		}
	}

	public virtual void MouseDown(int axis)
	{
	}

	public virtual void MouseDrag(int axis)
	{
	}

	public virtual void MouseUp()
	{
	}

	// Called when the bound value was set from outside the gizmo.
	public virtual void ValueSet()
	{
	}

	private object Target()
	{
		if (_11DDDB3E4 != null)
		{
			return _11DDDB3E4;
		}
		return _187BF921D != null ? _187BF921D.BoundDataObject : null;
	}

	private PropertyInfo Property()
	{
		object target = Target();
		return target == null || string.IsNullOrEmpty(_11AFB3DE9) ? null : target.GetType().GetProperty(_11AFB3DE9);
	}

	// Reads the bound property into Value.
	protected void _1C2A38522()
	{
		if (Property() != null)
		{
			m_value = Property().GetValue(Target());
		}
	}

	// Hooks for a change during a drag, and for the start and end of an edit.
	protected void _1184A1214()
	{
	}

	protected void _1896333CD()
	{
	}

	protected void _16243283A()
	{
	}
}
