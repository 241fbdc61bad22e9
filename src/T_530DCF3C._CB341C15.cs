/*
 * Holds a row of menu buttons laid out by a UITable; the bar's GameObject is active only while
 * input is accepted and ShouldShow is true, so either Hide or UpdateAcceptingInput(false) hides
 * it.
 */
using UnityEngine;

public class MenuButtonBar : MonoBehaviour
{
  public T_9E2FDFCF[] m_buttons;
  public UITable m_table;
  private bool m_acceptingInput = true;
  private bool m_show = true;

  public bool ShouldShow
  {
    get
    {
      return this.m_show;
    }
    set
    {
      this.m_show = value;
      this.gameObject.SetActive(this.m_acceptingInput && this.ShouldShow);
    }
  }

  public void Awake()
  {
    // Re-runs SetControlType on each control scheme change so button prompts match the input
    // device; OnDestroy removes this handler.
    UICamera.onSchemeChange += new UICamera.OnSchemeChange(this.SetControlType);
    this.SetControlType();
    for (int index = 0; index < this.m_buttons.Length; ++index)
      this.m_buttons[index].Init();
  }

  public void OnEnable()
  {
    // Lays the table out again whenever the bar becomes active, for example after ShouldShow or
    // UpdateAcceptingInput re-enable it.
    this.m_table.Reposition();
  }

  public void Show()
  {
    this.ShouldShow = true;
    this.m_table.Reposition();
  }

  public void SetVisible(int index, bool visible, bool reposition = true)
  {
    if (index < 0 || index >= this.m_buttons.Length)
      return;
    this.m_buttons[index].SetVisible(visible);
    // With reposition false the table keeps its old layout until another call repositions it.
    if (!reposition)
      return;
    this.m_table.Reposition();
  }

  public void Hide()
  {
    this.ShouldShow = false;
  }

  public bool IsHidden()
  {
    // Returns the inverse of ShouldShow, so it is true while the bar is meant to be hidden.
    return !this.ShouldShow;
  }

  public void SetControlType()
  {
    for (int index = 0; index < this.m_buttons.Length; ++index)
    {
      if (this.m_buttons[index] != null)
        this.m_buttons[index].SetControlType();
    }
    this.m_table.Reposition();
  }

  public void UpdateAcceptingInput(bool acceptingInput)
  {
    this.m_acceptingInput = acceptingInput;
    this.gameObject.SetActive(this.m_acceptingInput && this.ShouldShow);
  }

  private void OnDestroy()
  {
    UICamera.onSchemeChange -= new UICamera.OnSchemeChange(this.SetControlType);
  }
}
