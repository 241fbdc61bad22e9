/*
 * Shows one choice with its percentage. Setup colours the dash and choice text by colour index, 1
 * when chosen and 3 otherwise, and shows or hides the chosen sprite. The text then shows either
 * the world or the friend percentage.
 */
using UnityEngine;

public class T_80D0C1C9 : MonoBehaviour
{
	public void Setup(bool isChosen, bool showWorld)
	{
		if (isChosen)
		{
			m_dash.insideColorIndex = 1;
			m_choice.insideColorIndex = 1;
			m_chosen.alpha = 1f;
		}
		else
		{
			m_dash.insideColorIndex = 3;
			m_choice.insideColorIndex = 3;
			m_chosen.alpha = 0f;
		}
		m_isChosen = isChosen;
		ShowStats(showWorld);
	}

	public void ShowStats(bool showWorld)
	{
		if (!showWorld)
		{
			m_percent.text = m_friendPercent.ToString() + "%";
		}
		else
		{
			m_percent.text = m_worldPercent.ToString() + "%";
		}
	}

	public void HidePercent()
	{
		m_percent.enabled = false;
	}

	public void ShowPercent()
	{
		m_percent.enabled = true;
	}

	public void SetFriendPercent(float fraction)
	{
		// A fraction is stored as a whole percent. For example, 0.456 becomes 46. Mathf.RoundToInt
		// rounds halves to even, so 0.125 becomes 12.
		m_friendPercent = Mathf.RoundToInt(fraction * 100f);
	}

	public void SetWorldPercent(float fraction)
	{
		m_worldPercent = Mathf.RoundToInt(fraction * 100f);
	}

	public T_A243E23D m_dash;

	public T_A243E23D m_choice;

	public T_A243E23D m_percent;

	public UISprite m_chosen;

	public int m_worldPercent;

	public int m_friendPercent;

	public const int c_chosenColorIndex = 1;

	public const int c_nonChosenColorIndex = 3;

	public string m_tag;

	public bool m_isChosen;

	public int[] m_choiceValues = new int[1];
}
