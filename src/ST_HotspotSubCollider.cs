using UnityEngine;
using System;
using Log = _1A25B0A83.T_EF48DC26;


//This script is meant to be used on additional colliders within a hotspot.  This allows triggering both interact UI with a small collider (like a scale object around a letter),
//while using a larger collider (or several colliders) as a 'trigger' volume
[RequireComponent(typeof(TagComponent))]
[RequireComponent(typeof(Collider))]
public class ST_HotspotSubCollider : MonoBehaviour
{
	public ST_Hotspot m_owningHotspot;
	public string m_tagName;

	private Collider m_collider;

	public void Awake()
	{
	}

	public void Start()
	{
		int hotspotLayer = LayerMask.NameToLayer("WorldInteraction");
		if (hotspotLayer == -1)
		{
			Log.WarningMsg("ST_Hotspot.Start(): Could not find required \"WorldInteraction\" layer to enforce layer of ST_Hotspot.");
		}
		else
		{
			gameObject.layer = hotspotLayer;
		}

		m_collider = gameObject.GetComponent<Collider>();
		if (m_collider != null && !T_A6E913D1.Instance.IsUnityWalkTestWorld())
        {
			// It stays off until the owning hotspot finds a matching trigger verb during attach.
			m_collider.enabled = false; //we'll renable this when the hotspot picks it up
        }

		TagComponent tag = GetComponent<TagComponent>();
		if(tag != null)
		{
			m_tagName = tag.m_friendlyName;
		}
		else
		{
			Log.WarningMsg(String.Format("ST_HotspotSubCollider: {0} has no ST_Tag sibling component!", name));
		}

		if(m_owningHotspot == null)
		{
			m_owningHotspot = GetComponentInParent<ST_Hotspot>();
			if(m_owningHotspot == null)
			{
				Log.ErrorMsg(String.Format("ST_HotspotSubCollider: {0} does not have an ST_Hotspot set and none could be found in its parents", name));
			}
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// Once the tagged verb has been used, or if none matches, the collider turns itself off,
		// so it fires at most once.
		if(!m_owningHotspot.Interact(m_tagName))
        {
			Enable(false);
        }
	}

	public void Enable(bool enable)
	{
		if(m_collider == null)
		{
			m_collider = gameObject.GetComponent<Collider>();
		}
		if (m_collider != null)
		{
			m_collider.enabled = enable;
		}
		else
		{
			Log.ErrorMsg(String.Format("ST_HotspotSubCollider: {0} does not have an collider setup", name));
		}
	}
}
