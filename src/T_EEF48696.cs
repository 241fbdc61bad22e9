using UnityEngine;

/// <summary>
/// A graffiti page of the journal and the map: each of its graffiti shows the variant its story
/// value chose.
/// </summary>
public class T_EEF48696 : MonoBehaviour
{
	public T_3E9A2103[] m_graffiti = new T_3E9A2103[0];

	public void Setup()
	{
		gameObject.SetActive(true);
		for (int i = 0; i < m_graffiti.Length; i++)
		{
			m_graffiti[i].Setup();
		}
	}
}
