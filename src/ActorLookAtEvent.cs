using _169E4A3E;
using UnityEngine;

/// <summary>
/// Look-at event of an actor: the head (and body) turn toward a target scene object, or a bone of
/// a target actor, plus an offset; the eyes toward their own target, or the head target with the
/// eye offset. The weights say how much head, body and eyes follow.
/// </summary>
public class ActorLookAtEvent : TimelineEvent
{
	private float m_overallWeight = 1f;
	private float m_bodyWeight;
	private float m_headWeight = 1f;
	private float m_eyesWeight = 1f;
	private float m_clampWeightEyes = 0.5f;

	[T_F7663028]
	public T_4B84CB26 target { get; set; }

	public string subTarget { get; set; }

	[T_F7663028]
	public T_4B84CB26 eyesTarget { get; set; }

	public string eyesSubTarget { get; set; }

	public Vector3 offset { get; set; }

	public Vector3 eyesOffset { get; set; }

	public float overallWeight { get { return m_overallWeight; } set { m_overallWeight = value; } }

	public float bodyWeight { get { return m_bodyWeight; } set { m_bodyWeight = value; } }

	public float headWeight { get { return m_headWeight; } set { m_headWeight = value; } }

	public float eyesWeight { get { return m_eyesWeight; } set { m_eyesWeight = value; } }

	public float clampWeightEyes { get { return m_clampWeightEyes; } set { m_clampWeightEyes = value; } }

	/// <summary>
	/// Tool state: whether the event is selected, and which of its offsets the translate gizmo
	/// moves.
	/// </summary>
	public bool isSelected { get; set; }

	public bool offsetGizmo { get; set; }

	public bool eyeOffsetGizmo { get; set; }
}
