using UnityEngine;

/// <summary>
/// Orbit camera control: the camera object in charge of the main camera hands it the point it
/// orbits around.
/// </summary>
public class T_BE09BA06 : MonoBehaviour
{
	public static T_BE09BA06 s_instance;

	protected Vector3 m_orbitObjectPos;

	protected virtual void Awake()
	{
		s_instance = this;
	}

	public virtual void ApplyOrbitObjectPos(Vector3 position)
	{
		m_orbitObjectPos = position;
	}
}
