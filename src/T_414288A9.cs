/*
 * Plays a group of UI tweens once from their start and hides its own GameObject after FinishTween
 * has been called once per tween. num_finished counts completions since the last PlayTweens. A
 * tween set to Reverse plays in reverse, and any other direction plays forward.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class T_414288A9 : MonoBehaviour
{
	public List<UITweener> m_controlledTweens;

	private int num_finished;

	private void Start()
	{
		for (int i = 0; i < this.m_controlledTweens.Count; i++)
		{
			this.m_controlledTweens[i].ResetToBeginning();
		}
	}

	public void PlayTweens()
	{
		this.num_finished = 0;
		for (int i = 0; i < this.m_controlledTweens.Count; i++)
		{
			this.m_controlledTweens[i].style = UITweener.Style.Once;
			this.m_controlledTweens[i].ResetToBeginning();
			if (this.m_controlledTweens[i].direction == _1595BE3.Direction.Forward)
			{
				this.m_controlledTweens[i].PlayForward();
			}
			else if (this.m_controlledTweens[i].direction == _1595BE3.Direction.Reverse)
			{
				this.m_controlledTweens[i].PlayReverse();
			}
			else
			{
				this.m_controlledTweens[i].PlayForward();
			}
		}
	}

	/// <summary>
	/// Example: with three tweens, the third call resets them all and deactivates the object. With
	/// an empty list, the first call does so at once.
	/// </summary>
	public void FinishTween()
	{
		this.num_finished++;
		if (this.num_finished >= this.m_controlledTweens.Count)
		{
			for (int i = 0; i < this.m_controlledTweens.Count; i++)
			{
				this.m_controlledTweens[i].ResetToBeginning();
			}
			base.gameObject.SetActive(false);
		}
	}

	public void ResetTweens()
	{
		for (int i = 0; i < this.m_controlledTweens.Count; i++)
		{
			this.m_controlledTweens[i].ResetToBeginning();
		}
	}
}
