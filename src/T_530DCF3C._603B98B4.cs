/*
 * Marks a trigger collider that, when any collider enters it, fetches the tutorial window and sets
 * its run or interact flag according to m_triggerType.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
  public eTriggerType m_triggerType;
  private T_64B68373 m_tutorialWindow;

  private void OnTriggerEnter(Collider other)
  {
    this.m_tutorialWindow = T_E7B3064D.Singleton.GetWindow<T_64B68373>("TutorialWindow");
    if (this.m_tutorialWindow == null)
      return;
    if (this.m_triggerType == eTriggerType.kRun)
      this.m_tutorialWindow.m_runTriggerHit = true;
    else if (this.m_triggerType == eTriggerType.kInteract)
      this.m_tutorialWindow.m_interactTriggerHit = true;
  }

  public enum eTriggerType
  {
    kRun,
    kInteract,
  }
}
