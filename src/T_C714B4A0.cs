using UnityEngine;

/// <summary>
/// An object of a T_6324229 pool: taken with GetObject, handed back with Release.
/// </summary>
public class T_C714B4A0 : MonoBehaviour
{
	[System.NonSerialized]
	public bool m_allocated = false;
	[System.NonSerialized]
	public T_6324229 m_pool;

	/// <summary>
	/// Hands a taken object back to its pool and hides it.
	/// </summary>
	public virtual void Release()
	{
		if (!m_allocated)
		{
			return;
		}
		m_allocated = false;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
}
