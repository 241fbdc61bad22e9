using System;
using System.Collections.Generic;
using Behaviors;
using UnityEngine;

/// <summary>
/// A behaviour of an actor (idle, dialog...): a component on a prefab put under the actor, that
/// plays its entries while enabled. Behaviours are told apart by name. One flagged to update on
/// start enables itself; the others wait to be switched to.
/// </summary>
public class T_C96F59DF : MonoBehaviour
{
	public List<BehaviorEntry> m_entries = new List<BehaviorEntry>();

	private int m_currentEntryIndex;

	private BehaviorEntry.ActiveInstance m_activeInstance;

	private Action<BehaviorEntry, float> m_externalCallback;

	private int m_weightDecay;

	private bool m_updateOnStart;

	public BehaviorEntry CurrentEntry
	{
		get { return (m_currentEntryIndex < m_entries.Count) ? m_entries[m_currentEntryIndex] : null; }
	}

	public void SetProperties(int weightDecay, string behaviorName, bool updateOnStart)
	{
		m_weightDecay = weightDecay;
		name = behaviorName;
		m_updateOnStart = updateOnStart;
	}

	public void SetExternalCallback(Action<BehaviorEntry, float> callback)
	{
		m_externalCallback = callback;
	}

	/// <summary>
	/// Without a blend-in the entry starts at once; with one, the caller activates the returned
	/// instance once it has set up the blend.
	/// </summary>
	public BehaviorEntry.ActiveInstance Enable(bool blendIn)
	{
		enabled = true;
		m_activeInstance = (CurrentEntry != null) ? CurrentEntry.CreateInstance(this) : null;
		if (m_activeInstance != null && !blendIn)
		{
			m_activeInstance.Activate();
		}
		return m_activeInstance;
	}

	public void Disable()
	{
		if (m_activeInstance != null)
		{
			m_activeInstance.Deactivate();
			m_activeInstance = null;
		}
		enabled = false;
	}

	public void UpdateTime(float deltaTime)
	{
		if (m_activeInstance != null)
		{
			m_activeInstance.UpdateTime(deltaTime);
		}
	}

	private void Start()
	{
		if (m_activeInstance != null)
		{
			return;
		}
		if (m_updateOnStart)
		{
			Enable(false);
		}
		else
		{
			enabled = false;
		}
	}
}
