using UnityEngine;

/// <summary>
/// One animation slot of an actor: the clip's state and the time and weight the timeline gave it
/// this frame.
/// </summary>
public class AnimInfo
{
	public string m_name;
	public AnimationState m_state;
	public DialogNodes.AnimationNode m_stAnim;
	public AnimationType m_animType = AnimationType.kBody;
	public bool m_isLibrary;
	public float m_time;
	public float m_weight;

	public AnimInfo(string clipName, AnimationState state)
	{
		m_name = clipName;
		m_state = state;
	}
}
