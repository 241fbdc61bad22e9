/*
 * A scene object that instantiates a prop and prepares its game objects. After load, after
 * creation, and whenever the prop property changes, the prop is instantiated. If both the prop and
 * the instance exist, every object in the instance hierarchy then gets a component linking back to
 * this scene object and a mesh collider fed from its mesh filter.
 */
using System;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_77D91A7F : T_4B84CB26
  {
    [field: NonSerialized]
    [T_F7663028]
    public T_28D7A275 prop { get; set; }

    public bool hideInFreeroam {get;set;}

    /// <summary>
    /// CreateInstantiated runs before the base call, then components are attached once the instance exists.
    /// </summary>
    public override void PostLoadLate()
    {
      CreateInstantiated(prop);
      base.PostLoadLate();

      SetupInstance();
    }

    public override void PostCreate()
    {
      CreateInstantiated(prop);
      base.PostCreate();

      SetupInstance();
    }

    public override void PropertyChanged(string propertyName)
    {
      base.PropertyChanged(propertyName);
      if (propertyName == "prop")
      {
        // Only a change to prop rebuilds the instance; changes to other properties leave it alone.
        CreateInstantiated(prop);
        SetupInstance();
      }
    }

    private void SetupInstance()
    {
      if (prop != null && Instance != null)
      {
        SetupGameObject(Instance);
      }
    }

    private void SetupGameObject(GameObject target)
    {
      // Existing components are reused, so running setup again does not add duplicates.
      var comp = target.GetComponent<T_8AE4D881>();
      if (comp == null)
      {
        comp = target.AddComponent<T_8AE4D881>();
      }
      comp.SceneObject = this;

      var coll = target.GetComponent<MeshCollider>();
      if (coll == null)
      {
        coll = target.AddComponent<MeshCollider>();
      }
      var mf = target.GetComponent<MeshFilter>();
      if (mf == null)
      {
        mf = target.AddComponent<MeshFilter>();
      }
      if (coll == null || mf == null) return;
      // The shared mesh is tried first, and mf.mesh is the fallback when none is shared.
      coll.sharedMesh = mf.sharedMesh;
      if (coll.sharedMesh == null)
      {
        coll.sharedMesh = mf.mesh;
      }
      // Recurses into every child, so each object in the hierarchy receives the same components.
      foreach (Transform item in target.transform)
      {
        SetupGameObject(item.transform.gameObject);
      }
    }
  }
}
