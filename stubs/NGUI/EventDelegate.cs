// Stand-in for NGUI (Tasharen's UI plugin): EventDelegate calls a callback, or a method named on a target with its parameters, when a list of them is executed.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		public Type expectedType = typeof(void);
		private object m_value;

		public Parameter() { }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object value) { m_value = value; }

		// A set value wins; otherwise the named field or property of obj is read when the call is made.
		public object value
		{
			get
			{
				if (m_value != null) return m_value;
				if (obj == null) return null;
				if (string.IsNullOrEmpty(this.field)) return obj;
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
				Type type = obj.GetType();
				FieldInfo f = type.GetField(this.field, flags);
				if (f != null) return f.GetValue(obj);
				PropertyInfo p = type.GetProperty(this.field, flags);
				return p != null ? p.GetValue(obj, null) : null;
			}
			set { m_value = value; }
		}
	}

	private MonoBehaviour m_target;
	private string m_methodName;
	private Callback m_callback;
	private Parameter[] m_parameters;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { m_callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { m_target = target; m_methodName = methodName; }

	public MonoBehaviour target
	{
		get { return m_target; }
		set { m_target = value; m_callback = null; m_parameters = null; }
	}

	public string methodName
	{
		get { return m_methodName; }
		set { m_methodName = value; m_callback = null; m_parameters = null; }
	}

	// One slot per parameter of the named method, made when first asked for.
	public Parameter[] parameters
	{
		get
		{
			if (m_parameters == null)
			{
				MethodInfo m = FindMethod();
				int count = m != null ? m.GetParameters().Length : 0;
				m_parameters = new Parameter[count];
				for (int i = 0; i < count; i++) m_parameters[i] = new Parameter { expectedType = m.GetParameters()[i].ParameterType };
			}
			return m_parameters;
		}
	}

	public bool isValid { get { return m_callback != null || ((object)m_target != null && m_target && !string.IsNullOrEmpty(m_methodName)); } }

	public bool isEnabled
	{
		get
		{
			if (m_callback != null) return !(m_callback.Target is Behaviour b) || b.enabled;
			return (object)m_target != null && m_target && m_target.enabled;
		}
	}

	private MethodInfo FindMethod()
	{
		if ((object)m_target == null || string.IsNullOrEmpty(m_methodName)) return null;
		for (Type t = m_target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (m != null) return m;
		}
		return null;
	}

	public bool Execute()
	{
		if (m_callback != null)
		{
			m_callback();
			return true;
		}
		MethodInfo m = FindMethod();
		if (m == null || !m_target) return false;
		ParameterInfo[] infos = m.GetParameters();
		object[] args = new object[infos.Length];
		Parameter[] ps = parameters;
		for (int i = 0; i < args.Length; i++)
		{
			object v = i < ps.Length ? ps[i].value : null;
			Type want = infos[i].ParameterType;
			if (v != null && !want.IsInstanceOfType(v) && v is IConvertible) v = Convert.ChangeType(v, want);
			if (v == null && want.IsValueType) v = Activator.CreateInstance(want);
			args[i] = v;
		}
		try { m.Invoke(m.IsStatic ? null : m_target, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		list.Clear();
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate existing in list)
			if (existing != null && existing.m_callback == callback) return existing;
		EventDelegate del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		if (list.Contains(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].m_callback == callback) { list.RemoveAt(i); return true; }
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list != null && list.Remove(ev); }
}
