/*
 * Shows only the graffiti object whose index equals the model value named by m_variable (0 when
 * unset), and shows the paper only when that value is nonzero.
 */
using UnityEngine;

public class T_3E9A2103 : MonoBehaviour
{
	public GameObject[] m_graffiti;

	public string m_variable;

	public UITexture m_paper;

	public void Setup()
	{
		int num = 0;
		if (!string.IsNullOrEmpty(this.m_variable))
		{
			num = T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(this.m_variable);
		}
		for (int i = 0; i < this.m_graffiti.Length; i++)
		{
			this.m_graffiti[i].gameObject.SetActive(i == num);
		}
		if (this.m_paper != null)
		{
			this.m_paper.gameObject.SetActive(num != 0);
		}
	}
}
