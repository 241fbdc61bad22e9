/*
 * A journal page in the people tab that carries paragraph text and can be unlocked from the start.
 * Its save flag names are the node name prefixed with Show_Bio or Seen_Bio. ShouldShow reads the
 * flag unless unlockedAtStart forces it on. Triggered text is passed on to the journal window
 * under the people tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_6468FA9D : T_BA92A050
  {
    private List<string> m_paragraphData = new List<string>();

    [field: NonSerialized]
    public bool unlockedAtStart { get; set; }

    [field: NonSerialized]
    public List<string> paragraphData
    {
      get { return m_paragraphData; }
      set { m_paragraphData = value; }
    }


    public override string ShouldShowSaveName
    {
      get
      {
        return "Show_Bio" + nodeName;
      }
    }

    public override string SeenSaveName
    {
      get
      {
        return "Seen_Bio" + nodeName;
      }
    }


    public override bool ShouldShow
    {
      get
      {
        if (unlockedAtStart)
        {
          return true;
        }
        // unlockedAtStart overrides the stored flag on reads, but setting the property still
        // writes the flag.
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
      journalWin.TextTriggered(this, text, localizationKey, eJournalTab.kPeople);
    }
  }
}
