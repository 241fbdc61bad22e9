/*
 * A scene project that tracks the active project through a static reference and enables or
 * disables scene objects to match. After load it runs PostLoadEvents on its modes and leaves every
 * descendant scene object disabled. SetActiveProject ends non-main timelines, deactivates and
 * disables the other projects in the loaded level, then marks this one active and enables its
 * objects. Modes other than the given one stay disabled. The scene graph child is looked up on
 * first access and cached.
 */
using System;
using System.Collections.Generic;
using _169E4A3E;
using _169E4A3E._165972D5F;
using UnityEngine;
using _18B699770;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_8BE82202 : T_1C4E8E29
  {
    bool m_isActiveProject = false;

    [field: NonSerialized]
    [T_4AB6F8E1]
    public bool IsActiveProject
    {
      get { return m_isActiveProject; }
      // Setting true takes over the static active project. Setting false clears it only if this
      // project held it, so another project's claim is kept.
      set
      {
        m_isActiveProject = value;
        if (m_isActiveProject)
        {
          s_activeProject = this;
        }
        else if (s_activeProject == this)
        {
          s_activeProject = null;
        }
      }
    }

    [field: NonSerialized]
    public int overrideStartIndex
    {
      get { return m_overrideStartIndex; }
      set { m_overrideStartIndex = value; }
    }

    [field: NonSerialized]
    public bool ignoreInProjectTraversal { get; set; }

    static T_8BE82202 s_activeProject = null;
    [field: NonSerialized]
    public static T_8BE82202 ActiveProject
    {
      get
      {
        return s_activeProject;
      }
    }

    [field: NonSerialized]
    public bool Enabled
    {
      get
      {
        // Data projects count as enabled even when they are not active.
        return m_isDataProject || m_isActiveProject;
      }
    }

    public IBakedAnimDataProvider m_bakedAnimDataProvider;
    
    _169E4A3E._165972D5F.T_645A627 m_sceneGraph = null;
    public List<_169E4A3E.T_4B84CB26> m_sceneObjTempList = new List<_169E4A3E.T_4B84CB26>();

    int m_overrideStartIndex = -1;
    List<_169E4A3E._165972D5F.T_645A627> m_sceneGraphTempList = new List<_169E4A3E._165972D5F.T_645A627>();

    public override void PostLoadLate()
    {
      base.PostLoadLate();

      m_sceneObjTempList.Clear();
      GetChildrenOfTypeRecursively<_169E4A3E.T_4B84CB26>(m_sceneObjTempList);
      if (m_sceneObjTempList != null)
      {
        for (int i = 0; i < m_sceneObjTempList.Count; i++)
        {
          if (m_sceneObjTempList[i] is T_F53DDC15)
          {
            (m_sceneObjTempList[i] as T_F53DDC15).PostLoadEvents();
          }

          // Every object ends this pass disabled; SetActiveProject enables the active project's
          // objects later.
          m_sceneObjTempList[i].InitEnabled(true);
          m_sceneObjTempList[i].Enable(false, null);
          if (m_sceneObjTempList[i] is T_23E75CD1)
          {
            WH_LoopEnvironmentManager.UpdateCurrentControllers(m_sceneObjTempList[i] as T_23E75CD1);
            WH_LoopEnvironmentManager.UpdateCurrentActivators(m_sceneObjTempList[i] as T_23E75CD1);
          }
        }
      }
    }

    public override void Unload()
    {
      base.Unload();

      // Clears the static active project if this project held it.
      IsActiveProject = false;

      m_sceneObjTempList.Clear();

      if (m_bakedAnimDataProvider != null)
      {
        m_bakedAnimDataProvider._11A223D47();
      }
      m_bakedAnimDataProvider = null;
    }

    public T_645A627 SceneGraph
    {
      get
      {
        // The lookup runs once when a child is found. If none is found, null stays cached and the
        // search repeats on every access.
        if (m_sceneGraph == null)
        {
          m_sceneGraphTempList.Clear();
          GetChildrenOfType<T_645A627>(m_sceneGraphTempList);
          if (m_sceneGraphTempList != null && m_sceneGraphTempList.Count > 0)
          {
            m_sceneGraph = m_sceneGraphTempList[0];
          }
          m_sceneGraphTempList.Clear();
        }
        return m_sceneGraph;
      }
    }

    public void SetActiveProject(T_F53DDC15 activeMode)
    {
      // Calling this on a project that is already active does nothing, even if activeMode differs.
      if(!IsActiveProject)
      {
        T_14474339.EndAllNonMainTimelines(true, false);
        if (T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel != null)
        {
          for (int i = 0; i < T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects.Count; i++)
          {
            T_8BE82202 project = T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel.m_sceneProjects[i];
            if (project != null && project != this)
            {
              // Other projects lose the active flag before this one sets it, so the static
              // reference ends on this project.
              project.IsActiveProject = false;
              SetEnabledRecursive(false, project, null);
            }
          }
        }

        IsActiveProject = true;
        SetEnabledRecursive(true, this, activeMode);
      }
    }

    private void SetEnabledRecursive(bool enable, T_C03E2C0 node, T_F53DDC15 activeMode)
    {
      T_4B84CB26 sceneObj = node as T_4B84CB26;
      // Recursion stops at a scene object; its children are not visited here.
      if (sceneObj != null)
      {
        // Any mode other than activeMode is disabled, even during enabling. Other projects are
        // passed a null activeMode, so all of their modes turn off.
        if (sceneObj is T_F53DDC15 && sceneObj != activeMode)
        {
          sceneObj.Enable(false, null);
          return;
        }
        sceneObj.Enable(enable, null);
        return;
      }
      else if (node != null && node.m_children != null)
      {
        foreach (T_C03E2C0 current in node.m_children)
        {
          SetEnabledRecursive(enable, current, activeMode);
        }
      }
    }
  }
}
