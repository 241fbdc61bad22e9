/*
 * Reads the current game-state value of each configured variable, marks each choice option as
 * matching or not, and shows world or friend percentages. The largest option's percentage absorbs
 * any rounding gap so the shown values add up to 100.
 */
using UnityEngine;

public class MainMenuChoiceSuccessWidget : MonoBehaviour
{
	public UITexture m_texture;
	public T_80D0C1C9[] m_options;
	public UITable m_optionsTable;
	public string[] m_variables = new string[]
	{
		"hope"
	};

	public void Setup(bool worldStats)
	{
		int[] values = new int[this.m_variables.Length];
		for (int i = 0; i < this.m_variables.Length; i++)
		{
			values[i] = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(this.m_variables[i]);
		}
		int total = 0;
		int maxIndex = 0;
		int maxPercent = 0;
		// An option matches when any of its choice values equals the variable's value. For
		// example, value 2 against choice values [3, 2] matches. A negative first entry skips the
		// check, so the option counts as matching.
		for (int i = 0; i < this.m_options.Length; i++)
		{
			bool matches = true;
			for (int j = 0; j < values.Length; j++)
			{
				if (this.m_options[i].m_choiceValues[j] >= 0)
				{
					for (int k = 0; k < this.m_options[i].m_choiceValues.Length; k++)
					{
						matches = (this.m_options[i].m_choiceValues[k] == values[j]);
						if (matches)
						{
							break;
						}
					}
				}
			}
			this.m_options[i].Setup(matches, worldStats);

			if (worldStats)
			{
				total += this.m_options[i].m_worldPercent;
			}
			else
			{
				total += this.m_options[i].m_friendPercent;
			}
			if (worldStats)
			{
				if (this.m_options[i].m_worldPercent > maxPercent)
				{
					maxIndex = i;
					maxPercent = this.m_options[i].m_worldPercent;
				}
			}
			else if (this.m_options[i].m_friendPercent > maxPercent)
			{
				maxIndex = i;
				maxPercent = this.m_options[i].m_friendPercent;
			}
		}
		// If the percentages add up to 98, the largest option gains 2; if they add up to 103, it
		// loses 3. A total of 0 is left alone, and ties go to the earliest option.
		if (total < 100 && total > 0)
		{
			if (worldStats)
			{
				this.m_options[maxIndex].m_worldPercent += 100 - total;
			}
			else
			{
				this.m_options[maxIndex].m_friendPercent += 100 - total;
			}
		}
		else if (total > 100)
		{
			if (worldStats)
			{
				this.m_options[maxIndex].m_worldPercent -= total - 100;
			}
			else
			{
				this.m_options[maxIndex].m_friendPercent -= total - 100;
			}
		}
		this.m_options[maxIndex].ShowStats(worldStats);
		this.m_optionsTable.Reposition();
	}

	public void ShowStats(bool worldStats)
	{
		for (int i = 0; i < this.m_options.Length; i++)
		{
			this.m_options[i].ShowStats(worldStats);
		}
	}

	public void HidePercent()
	{
		for (int i = 0; i < this.m_options.Length; i++)
		{
			this.m_options[i].HidePercent();
		}
	}

	public void ShowPercent()
	{
		for (int i = 0; i < this.m_options.Length; i++)
		{
			this.m_options[i].ShowPercent();
		}
	}
}
