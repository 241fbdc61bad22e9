/*
 * InfoCastCacheDelta holds one pending set or remove for a key in the model's infocast string
 * cache. ApplyToGameState writes the change into the model. Lookups for this delta's key are
 * answered as if the change were already applied, and other keys go to the base class.
 */
using System;
using System.Collections.Generic;

public class InfoCastCacheDelta : GameStateModelListChange
{
	public string m_key;

	public string m_value;

	public InfoCastCacheDelta(string key, string value, eListOperationType operation)
	{
		// A null key becomes an empty string, so the Equals calls below cannot throw. The value
		// may still be null.
		m_key = ((key != null) ? key : string.Empty);
		m_value = value;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		if (base.GetModel().infoCastCache == null)
		{
			// The cache is created on first use if the model has none.
			base.GetModel().infoCastCache = new Dictionary<string, string>();
		}
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			if (base.GetModel().infoCastCache.ContainsKey(m_key))
			{
				base.GetModel().infoCastCache[m_key] = m_value;
			}
			else
			{
				base.GetModel().infoCastCache.Add(m_key, m_value);
			}
			break;
		case eListOperationType.kRemove:
			base.GetModel().infoCastCache.Remove(m_key);
			break;
		}
	}

	public override bool HasInfoCacheKey(string key, bool defaultValue)
	{
		if (m_key.Equals(key))
		{
			return m_listOperation == eListOperationType.kAddModify;
		}
		return base.HasInfoCacheKey(key, defaultValue);
	}

	public override string GetInfoCache(string key, string defaultValue)
	{
		if (m_key.Equals(key))
		{
			switch (m_listOperation)
			{
			case eListOperationType.kAddModify:
				return m_value;
			case eListOperationType.kRemove:
				// A removed key reads as an empty string rather than defaultValue.
				return string.Empty;
			}
		}
		return base.GetInfoCache(key, defaultValue);
	}
}
