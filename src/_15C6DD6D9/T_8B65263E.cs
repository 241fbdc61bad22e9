/*
 * A scene action that completes at once. When it has text or a localization key, it passes them to
 * its nearest T_311FD922 ancestor.
 */
using System;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_8B65263E : Game.SceneAction
  {
    [field: NonSerialized]
    public string actionText { get; set; }

    [field: NonSerialized]
    public string localizationKey { get; set; }

    public override bool IsComplete()
    {
      return true;
    }

    public override bool Trigger()
    {
      // Either value alone is enough to forward; when both are empty, nothing is sent.
      if (!String.IsNullOrEmpty(actionText) || !String.IsNullOrEmpty(localizationKey))
      {
        var storybeat = GetAncestorOfBaseType(typeof(T_311FD922)) as T_311FD922;

        storybeat.TextTriggered(actionText, localizationKey);
      }

      return true;
    }
  }
}
