using StateMachine;
using Utilities;
using System.Collections.Generic;
using UnityEngine;

public class STTagManager
{

	// This struct is used internally, it is just created and stored away for linkup later if needed
	struct LinkupFailure
	{
		public _169E4A3E.T_C03E2C0 sender;
		public _169E4A3E.T_C03E2C0 unlinkedObject;
		public System.String tagValue;
	};

	// We have dictionary that is tag string to tag object and then a list of object that failed to linkup
	private Dictionary<System.String, List<TagComponent>> m_tags = new Dictionary<System.String, List<TagComponent>>();
	private List<LinkupFailure> m_linkupFailures = new List<LinkupFailure>();

	// Public functions
	public void Initialize()
	{
		if (m_tags == null)
		{
			m_tags = new Dictionary<System.String, List<TagComponent>>();
		}

		// Both containers are emptied here, so any pending failures are dropped.
		m_tags.Clear();

		if (m_linkupFailures == null)
		{
			m_linkupFailures = new List<LinkupFailure>();
		}

		m_linkupFailures.Clear();

	}
	/// <summary>
	/// Returns false only for a duplicate; failures resolve only when the first tag of a name
	/// arrives.
	/// </summary>
	public bool RegisterTag(TagComponent tag)
	{
		if (!m_tags.ContainsKey(tag.m_friendlyName))
		{
			List<TagComponent> tagList = new List<TagComponent>();
			tagList.Add(tag);
			m_tags.Add(tag.m_friendlyName, tagList);
			ResolveLinkupFailures(tag);
			return true;
		}
		else
		{
			if (m_tags[tag.m_friendlyName].Contains(tag) == false)
			{
				m_tags[tag.m_friendlyName].Add(tag);
				return true;
			}
		}

		return false;
	}

	public bool HasRegisteredTag(TagComponent tag)
	{
		if (m_tags.ContainsKey(tag.m_friendlyName) &&
			m_tags[tag.m_friendlyName].Contains(tag) == true)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// One tag is returned whatever its active state; among several, the first active one, or null
	/// if none are.
	/// </summary>
	public TagComponent GetRawTag(System.String tagName)
	{
		List<TagComponent> tagList = null;
		m_tags.TryGetValue(tagName, out tagList);

		TagComponent activeTag = null;

		if (tagList != null)
		{
			if (tagList.Count == 1)
			{
				// Short circuit out if there is only one.
				return tagList[0];
			}

			for (System.Int32 i = 0; i < tagList.Count; ++i)
			{
				if (tagList[i].isActiveAndEnabled)
				{
					if (activeTag == null)
					{
						activeTag = tagList[i];
					}
					else
					{
						_1A25B0A83.T_EF48DC26.WarningMsg("TagManager.GetRawTag() - Multiple active tags found for the name:" + tagName + "\n the first will be returned");
					}

				}

			}
		}
		return activeTag;
	}

	public void UnRegisterTag(TagComponent tag)
	{
		if (m_tags.ContainsKey(tag.m_friendlyName))
		{
			m_tags[tag.m_friendlyName].Remove(tag);
		}
	}

	/// <summary>
	/// This function should be used sparingly and only used if you know why you are calling it.
	/// At this point it is used for when you transition from one game state to the next via the
	/// editor or maybe a cheat key.
	/// </summary>
	public void ClearTags()
	{
		m_tags.Clear();
		m_linkupFailures.Clear();
	}

	// This function will be linked from other objects
	public TagComponent GetTag(_169E4A3E.T_C03E2C0 sender, _169E4A3E.T_C03E2C0 unlinkedObject, System.String tagName)
	{
		// A known name with no active tag still returns null and is not recorded as a failure.
		if (m_tags.ContainsKey(tagName))
		{
			return GetRawTag(tagName);
		}

		// If we get here something is wrong and we're missing this tag
		LinkupFailure failure;
		failure = new LinkupFailure();
		failure.sender = sender;
		failure.tagValue = tagName;
		failure.unlinkedObject = unlinkedObject;

		// Identical sender, object and name are stored once.
		if (!HasLinkupFailure(failure))
		{
			m_linkupFailures.Add(failure);
		}

		return null;
	}

	public List<TagComponent> GetTagsFromPrefix(System.String prefix)
	{
		List<TagComponent> rawList = new List<TagComponent>();

		foreach (KeyValuePair<string, List<TagComponent>> pair in m_tags)
		{
			if (pair.Key.StartsWith(prefix))
			{
				// Entries may be null when no tag under that key is active.
				rawList.Add(GetRawTag(pair.Key));
			}
		}

		return rawList;
	}

	// Private Functions
	private void ResolveLinkupFailures(TagComponent tag)
	{
		// Walks backwards so RemoveAt keeps the remaining indices valid.
		for (System.Int32 i = m_linkupFailures.Count - 1; i >= 0; --i)
		{
			if (tag.m_friendlyName.Equals(m_linkupFailures[i].tagValue) == true)
			{
				m_linkupFailures[i].sender.LinkUpTaggedObject(m_linkupFailures[i].unlinkedObject, tag.gameObject);
				m_linkupFailures.RemoveAt(i);
			}
		}
	}

	private bool HasLinkupFailure(LinkupFailure failure)
	{
		for (System.Int32 i = 0; i < m_linkupFailures.Count; ++i)
		{
			if (m_linkupFailures[i].unlinkedObject == failure.unlinkedObject &&
				m_linkupFailures[i].sender == failure.sender &&
				m_linkupFailures[i].tagValue == failure.tagValue)
			{
				return true;
			}

		}

		return false;
	}
}
