/*
 * FloatValueDelta holds one pending change to the model's float dictionary, either setting a key
 * or removing it. Queries answer as if the change had already been applied. ApplyToGameState
 * writes the change into the model. Lookups for this delta's key are answered here, and other keys
 * go to the base class.
 */
using System;
using System.Collections.Generic;

public class FloatValueDelta : GameStateModelListChange
{
	public float m_value;

	public string m_key;

	public FloatValueDelta(string key, float value, eListOperationType operation)
	{
		// A null key is stored as an empty string, so the later m_key.Equals calls cannot throw.
		m_key = ((key != null) ? key : string.Empty);
		m_value = value;
		m_listOperation = operation;
	}

	public override void ApplyToGameState()
	{
		if (base.GetModel().floatValuesDict == null)
		{
			// The dictionary is created on first use if the model has none.
			base.GetModel().floatValuesDict = new Dictionary<string, float>();
		}
		switch (m_listOperation)
		{
		case eListOperationType.kAddModify:
			if (base.GetModel().floatValuesDict.ContainsKey(m_key))
			{
				base.GetModel().floatValuesDict[m_key] = m_value;
			}
			else
			{
				base.GetModel().floatValuesDict.Add(m_key, m_value);
			}
			break;
		case eListOperationType.kRemove:
			base.GetModel().floatValuesDict.Remove(m_key);
			break;
		}
	}

	public override bool HasFloatValueKey(string key, bool defaultValue)
	{
		if (m_key.Equals(key))
		{
			return m_listOperation == eListOperationType.kAddModify;
		}
		return base.HasFloatValueKey(key, defaultValue);
	}

	public override float GetFloatValue(string key, float defaultValue)
	{
		if (m_key.Equals(key))
		{
			switch (m_listOperation)
			{
			case eListOperationType.kAddModify:
				return m_value;
			case eListOperationType.kRemove:
				// A removed key reads as 0, not as the default. For example, GetFloatValue("k", 5)
				// after removing "k" returns 0.
				return 0f;
			}
		}
		return base.GetFloatValue(key, defaultValue);
	}
}
