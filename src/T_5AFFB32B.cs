/*
 * Keeps a set of GameObjects active or inactive to match a public flag, with an optional
 * per-object toggle driven by an index field. Start applies the flag outright. Update first
 * handles a pending index, then reapplies the flag only when it differs from the last applied
 * value.
 */
using UnityEngine;

public class T_5AFFB32B : MonoBehaviour {

	[Tooltip("This is the flag for StoryTeller to key on")]
	public bool m_activated;
	bool oldActivated;

	/// <summary>
	/// Index of one object to flip on the next Update. The value -1 means none is pending and is
	/// restored after each use.
	/// </summary>
	public int m_toggleIndividual = -1;

	[Tooltip("Enable this if you want to toggle individual objects on and off")]
	public bool m_allowToggleIndividuals;
	/// <summary>
	/// Per-object on/off states, allocated only when individual toggling is enabled and null
	/// otherwise.
	/// </summary>
	bool [] individualStates;

	public GameObject [] m_objectsToActivate;

	public bool Activated
	{
		get
		{
			return m_activated;
		}
		set
		{
			m_activated = value;
		}
	}

	public int ToggleIndividual
	{
		get
		{
			return m_toggleIndividual;
		}
		set
		{
			m_toggleIndividual = value;
		}
	}

	// Use this for initialization
	public virtual void Start()
	{
		if(m_allowToggleIndividuals)
		{
			individualStates = new bool[m_objectsToActivate.Length];
		}

		oldActivated = m_activated;
		if(m_activated)
		{
			for(int i = 0; i < m_objectsToActivate.Length; ++i)
			{
				m_objectsToActivate[i].SetActive(true);
				if(m_allowToggleIndividuals)
				{
					individualStates[i] = true;
				}
			}
		}
		else
		{
			for(int i = 0; i < m_objectsToActivate.Length; ++i)
			{
				m_objectsToActivate[i].SetActive(false);
				if(m_allowToggleIndividuals)
				{
					individualStates[i] = false;
				}
			}
		}
	}

	void ToggleObject(int index)
	{
		if(m_allowToggleIndividuals)
		{
			// toggle by whether it's currently active or not
			individualStates[index] = !individualStates[index];
			m_objectsToActivate[index].SetActive(individualStates[index]);
		}
	
	}

	void Update()
	{
		// we may be told to toggle on or off one specific item
		if(m_toggleIndividual != -1)
		{
			ToggleObject(m_toggleIndividual);
			m_toggleIndividual = -1;
		}

		// Returns early while the flag is unchanged, so individual toggles are not overridden by
		// the group state.
		if(oldActivated == m_activated)
		{
			return;
		}
		if(m_activated)
		{
			for(int i = 0; i < m_objectsToActivate.Length; ++i)
			{
				m_objectsToActivate[i].SetActive(true);
			}
		}
		else
		{
			for(int i = 0; i < m_objectsToActivate.Length; ++i)
			{
				m_objectsToActivate[i].SetActive(false);
			}
		}
		oldActivated = m_activated;
	}
}
