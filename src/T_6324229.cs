using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of copies of a template GameObject, each carrying a T_C714B4A0, made under one parent.
/// GetObject takes a free one (making more when none is free); ReleaseAllObjects hands every taken
/// one back.
/// </summary>
public class T_6324229
{
	private GameObject m_template;
	private Transform m_parent;
	private int m_extra;
	private List<T_C714B4A0> m_objects;

	/// <summary>
	/// size is the room first kept for objects, extra how many are made when none is free (at
	/// least one).
	/// </summary>
	public T_6324229(GameObject template, Transform parent, int size, int extra = 0)
	{
		m_template = template;
		m_parent = parent;
		m_extra = extra;
		m_objects = new List<T_C714B4A0>(size);
	}

	/// <summary>
	/// Puts an existing object (the template itself, for example) into the pool as free.
	/// </summary>
	public void Add(T_C714B4A0 item)
	{
		if (item == null || m_objects.Contains(item))
		{
			return;
		}
		item.m_pool = this;
		item.m_allocated = false;
		m_objects.Add(item);
	}

	public void AddObjects(int count)
	{
		for (int i = 0; i < count; i++)
		{
			GameObject copy = (GameObject)Object.Instantiate(m_template, m_parent);
			copy.SetActive(false);
			T_C714B4A0 item = copy.GetComponent<T_C714B4A0>();
			if (item == null)
			{
				item = copy.AddComponent<T_C714B4A0>();
			}
			Add(item);
		}
	}

	public T_C714B4A0 GetObject(bool activate = true)
	{
		T_C714B4A0 item = null;
		for (int i = 0; i < m_objects.Count && item == null; i++)
		{
			if (m_objects[i] != null && !m_objects[i].m_allocated)
			{
				item = m_objects[i];
			}
		}
		if (item == null)
		{
			int before = m_objects.Count;
			AddObjects(Mathf.Max(1, m_extra));
			item = m_objects[before];
		}
		// Shown or hidden before it is marked taken, so hiding a free object does not release it.
		item.gameObject.SetActive(activate);
		item.m_allocated = true;
		return item;
	}

	public GameObject GetGameObject(bool activate = true)
	{
		return GetObject(activate).gameObject;
	}

	public void ReleaseAllObjects()
	{
		for (int i = 0; i < m_objects.Count; i++)
		{
			if (m_objects[i] != null && m_objects[i].m_allocated)
			{
				m_objects[i].Release();
			}
		}
	}
}
