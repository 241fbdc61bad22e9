/*
 * Turns its collider into a boundary trigger. When the main character enters, the follow camera
 * turns to face back the way the character came, blocks interaction and halts. The current event
 * mode, if any, is told that a boundary was hit.
 */
using UnityEngine;
using _15C6DD6D9;

[RequireComponent(typeof(Collider))]
public class T_3BE79CFB : MonoBehaviour
{
	public T_3BE79CFB()
	{

	}

	private void Start()
	{
		GetComponent<Collider>().isTrigger = true;
	}

	private void OnTriggerEnter(Collider other)
	{

		if (T_A6E913D1.Instance == null ||
			T_A6E913D1.Instance.m_mainCharacter == null ||
			T_A6E913D1.Instance.m_mainCharacter.m_boundaryAnim)
		{
			return;
		}

		if (T_A6E913D1.Instance.m_mainCharacter != null &&
			other.gameObject == T_A6E913D1.Instance.m_mainCharacter.gameObject)
		{
			if (T_A6E913D1.Instance.m_followCamera != null)
			{
				T_A6E913D1.Instance.m_followCamera.AimCamera(T_A6E913D1.Instance.m_mainCharacter.transform.forward * -1.0f);

				T_A6E913D1.Instance.m_followCamera.m_isInteractionBlocked = true;
				T_A6E913D1.Instance.m_followCamera.Halt();

				T_A0855345 eventMode = T_A6E913D1.Instance.m_graphManager.GetCurrentMode<T_A0855345>();
				if (eventMode != null)
				{
					eventMode.TriggerBoundary();
				}
			}

			// Set even when there is no camera; while it is true, the early return above ignores
			// further entries.
			T_A6E913D1.Instance.m_mainCharacter.m_boundaryAnim = true;
		}
	}
}
