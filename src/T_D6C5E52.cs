using UnityEngine;

/// <summary>
/// Holds a float, a vector and a colour that the timeline keys, for other scripts to read.
/// </summary>
public class T_D6C5E52 : MonoBehaviour
{
	public float m_currentValue;
	public Vector3 m_currentVector3Value;
	public Color32 m_currentColorValue;

	public float currentValue
	{
		get
		{
			return m_currentValue;
		}
		set
		{
			m_currentValue = value;
		}
	}

	public Vector3 currentVector3Value
	{
		get
		{
			return m_currentVector3Value;
		}
		set
		{
			m_currentVector3Value = value;
		}
	}

	public Color32 currentColorValue
	{
		get
		{
			return m_currentColorValue;
		}
		set
		{
			m_currentColorValue = value;
		}
	}
}
