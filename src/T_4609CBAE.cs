using UnityEngine;

/// <summary>
/// Drives a set of tweens together: ResetTweens sets each back to its start in the direction of
/// m_playForward and plays them or leaves them stopped.
/// </summary>
public class T_4609CBAE : MonoBehaviour
{
	public UITweener[] m_tweens = new UITweener[0];
	public bool m_playForward = true;

	public void ResetTweens(bool play)
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			if (m_tweens[i] != null)
			{
				m_tweens[i].Play(m_playForward);
				m_tweens[i].ResetToBeginning();
				m_tweens[i].enabled = play;
			}
		}
	}

	public void EnableTweens(bool enable)
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			if (m_tweens[i] != null)
			{
				m_tweens[i].enabled = enable;
			}
		}
	}
}
