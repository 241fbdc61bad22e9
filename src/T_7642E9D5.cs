using UnityEngine;

/// <summary>
/// Keyboard state for code that asks an instance rather than the engine's static input; there is
/// one while it is in the scene.
/// </summary>
public class T_7642E9D5 : MonoBehaviour
{
	public static T_7642E9D5 s_instance = null;

	private void Awake()
	{
		s_instance = this;
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public bool GetKey(KeyCode key)
	{
		return Input.GetKey(key);
	}

	public bool GetKeyDown(KeyCode key)
	{
		return Input.GetKeyDown(key);
	}

	public bool GetKeyUp(KeyCode key)
	{
		return Input.GetKeyUp(key);
	}

	public bool AltPressed()
	{
		return GetKey(KeyCode.LeftAlt) || GetKey(KeyCode.RightAlt);
	}
}
