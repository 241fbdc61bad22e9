/*
 * Passes calls on to every MainMenuChoiceSuccessWidget in m_choices. Setup hands each widget the
 * stats flag and then activates the panel, while the Show/Hide methods toggle stats or percentages
 * widget by widget. SetFriendPercent and SetWorldPercent search every widget's options and update
 * each one whose tag matches, so duplicate tags all receive the value.
 */
using System;
using System.Globalization;
using UnityEngine;

public class ChoiceStatsPanel : MonoBehaviour
{
	public void Setup(bool showStats)
	{
		for (int i = 0; i < this.m_choices.Length; i++)
		{
			this.m_choices[i].Setup(showStats);
		}
		base.gameObject.SetActive(true);
	}

	public void ShowStats(bool showStats)
	{
		for (int i = 0; i < this.m_choices.Length; i++)
		{
			this.m_choices[i].ShowStats(showStats);
		}
	}

	public void SetFriendPercent(string tag, string percent)
	{
		foreach (MainMenuChoiceSuccessWidget group in this.m_choices)
		{
			foreach (T_80D0C1C9 option in group.m_options)
			{
				if (option.m_tag.Equals(tag))
				{
					// Parsing happens only once a tag matches, and uses invariant culture so
					// "42.5" reads the same on any locale; malformed or null text throws. Any
					// value not strictly between 0 and 100 is shown as 0, so "100" or "-3" both
					// become 0.
					float num = float.Parse(percent, CultureInfo.InvariantCulture);
					if (num > 0f && num < 100f)
					{
						option.SetFriendPercent(num);
					}
					else
					{
						option.SetFriendPercent(0f);
					}
				}
			}
		}
	}

	public void SetWorldPercent(string tag, string percent)
	{
		foreach (MainMenuChoiceSuccessWidget group in this.m_choices)
		{
			foreach (T_80D0C1C9 option in group.m_options)
			{
				if (option.m_tag.Equals(tag))
				{
					float num = float.Parse(percent, CultureInfo.InvariantCulture);
					if (num > 0f && num < 100f)
					{
						option.SetWorldPercent(num);
					}
					else
					{
						option.SetWorldPercent(0f);
					}
				}
			}
		}
	}

	public void HidePercent()
	{
		for (int i = 0; i < this.m_choices.Length; i++)
		{
			this.m_choices[i].HidePercent();
		}
	}

	public void ShowPercent()
	{
		for (int i = 0; i < this.m_choices.Length; i++)
		{
			this.m_choices[i].ShowPercent();
		}
	}

	public MainMenuChoiceSuccessWidget[] m_choices;
}
