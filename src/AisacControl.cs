using System;

/// <summary>
/// One AISAC control of an emitter: its name and the value it is set to when the emitter plays.
/// </summary>
[Serializable]
public class AisacControl
{
	public string m_aisacName;

	public float m_aisacValue;
}
