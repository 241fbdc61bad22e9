using UnityEngine;

/// <summary>
/// Component singleton: the last instance to wake is Instance until it is destroyed.
/// </summary>
public class T_C9B30F6A<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get { return s_instance; }
	}

	protected virtual void Awake()
	{
		s_instance = this as T;
	}

	protected virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
