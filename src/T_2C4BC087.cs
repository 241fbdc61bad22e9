using _1595BE3;
using UnityEngine;

/// <summary>
/// Resets and replays one tween in the direction of m_playForward.
/// </summary>
public class T_2C4BC087 : MonoBehaviour
{
	public UITweener m_tween;
	public bool m_playForward = true;

	public void ResetTween(bool play)
	{
		m_tween.Play(m_playForward);
		m_tween.ResetToBeginning();
		m_tween.enabled = play;
	}

	public void EnableTween(bool enable)
	{
		m_tween.enabled = enable;
	}

	/// <summary>
	/// Resets only when the tween is not already going, or gone, the way m_playForward asks: a
	/// second request in the same direction leaves a running or finished tween alone.
	/// </summary>
	public void ResetTweenIfChangingEnabled(bool play)
	{
		Direction wanted = m_playForward ? Direction.Forward : Direction.Reverse;
		float end = m_playForward ? 1f : 0f;
		if (m_tween.direction != wanted || (!m_tween.enabled && m_tween.tweenFactor != end))
		{
			ResetTween(play);
		}
	}
}
