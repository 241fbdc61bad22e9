/*
 * A diary page for the journal that is saved under Show_Page and Seen_Page flags and forwards
 * triggered text to the diary tab of the journal window.
 */
using System;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_6483A877 : T_BA92A050
  {
    [field: NonSerialized]
    public bool unlockedAtStart { get; set; }

    [field: NonSerialized]
    public int day { get; set; }

    [field: NonSerialized]
    public string dreamScene { get; set; }


    public override string ShouldShowSaveName
    {
      get
      {
        return "Show_Page" + nodeName;
      }
    }

    public override string SeenSaveName
    {
      get
      {
        return "Seen_Page" + nodeName;
      }
    }


    public override bool ShouldShow
    {
      get
      {
        // Pages for day 0, pages with a dream scene and pages unlocked at start always show; other
        // days depend on the saved flag. Example: a day 3 page with no dream scene shows only once
        // its flag is set.
        if (day == 0 || !String.IsNullOrEmpty(dreamScene) || unlockedAtStart)
        {
          return true;
        }
        return base.ShouldShow;
      }
      set
      {
        base.ShouldShow = value;
      }
    }

    public override void TextTriggered(string text, string localizationKey)
    {
      base.TextTriggered(text, localizationKey);

      var journalWin = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
      journalWin.TextTriggered(this, text, localizationKey, eJournalTab.kDiary);
    }
  }
}
