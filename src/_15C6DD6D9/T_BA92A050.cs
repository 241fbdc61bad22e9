/*
 * A page whose show and seen states are flags in the current game state model. The flags are named
 * by ShouldShowSaveName and SeenSaveName, which subclasses override with their own prefixes. With
 * m_actionObjectsOnly set, traversal triggers only T_8B65263E actions.
 */
using System;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_BA92A050 : T_311FD922
  {
    public bool m_actionObjectsOnly;

    public virtual string ShouldShowSaveName
    {
      get
      {
        return "Show_" + nodeName;
      }
    }

    public virtual string SeenSaveName
    {
      get
      {
        return "Seen_" + nodeName;
      }
    }

    protected override bool TriggerInTraversal(Game.SceneAction actionObject)
    {
      if (m_actionObjectsOnly && !(actionObject is T_8B65263E))
      {
        return false;
      }
      return base.TriggerInTraversal(actionObject);
    }

    public virtual bool ShouldShow
    {
      get
      {
        // Reads and writes use the same flag name, so overriding the name moves both.
        return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(ShouldShowSaveName);
      }
      set
      {
        T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(ShouldShowSaveName, value);
      }
    }

    public virtual bool Seen
    {
      get
      {
        return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(SeenSaveName);
      }
      set
      {
        T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(SeenSaveName, value);
      }
    }
  }
}
