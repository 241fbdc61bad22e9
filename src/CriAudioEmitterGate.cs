/*
 * Lets a condition expression veto new playback of emitters below it; emitters collect these gates
 * from their object and ancestors and call CanPlay before starting a voice.
 */
using System.Collections.Generic;
using UnityEngine;

public class CriAudioEmitterGate : MonoBehaviour
{
	[SerializeField]
	private ExpressionEval m_gate;

	private List<CriAudioEmitterGate> m_siblingGates;

	private List<CriAudioEmitter> m_parentEmitters;

	/// <summary>
	/// Removes itself when its object holds several gates or an emitter sits on it or an ancestor.
	/// </summary>
	private void Awake()
	{
		m_siblingGates = new List<CriAudioEmitterGate>(this.gameObject.GetComponents<CriAudioEmitterGate>());
		m_parentEmitters = new List<CriAudioEmitter>(this.gameObject.GetComponentsInParent<CriAudioEmitter>());
		if (m_siblingGates.Count > 1 || m_parentEmitters.Count > 0)
		{
			Object.Destroy(this);
		}
	}

	/// <summary>
	/// Returns false at the first failing expression; an empty list returns true.
	/// </summary>
	public static bool CanPlay(List<CriAudioEmitterGate> gates)
	{
		for (int i = 0; i < gates.Count; i++)
		{
			if (!gates[i].m_gate.Eval())
			{
				return false;
			}
		}
		return true;
	}
}
