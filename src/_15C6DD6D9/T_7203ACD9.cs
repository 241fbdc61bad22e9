/*
 * Picks the cue sheet for a voice action from where it sits. Under a T_76D7E5BB, T_6483A877 or
 * T_BFD9C065 page it uses a per-episode poster sheet; elsewhere it uses Dialogue or Monologue
 * depending on the clip name.
 */
using System;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_7203ACD9 : T_3CA13950
  {
    protected override string GetCueSheet()
    {
      var page = GetAncestorOfBaseType(typeof(T_BA92A050)) as T_BA92A050;
      if (page is T_76D7E5BB || page is T_6483A877 || page is T_BFD9C065)
      {
        if (T_A6E913D1.Instance != null)
        {
          switch (T_A6E913D1.Instance.m_gameDataManager.currentEpisodeNumber)
          {
            case 2:
              return "E2PosterVO";
            case 3:
              return "E3PosterVO";
            case 4:
              return "E4PosterVO";
          }
        }
        // Episodes other than 2 to 4, or a missing game instance, fall back to the episode 1
        // sheet.
        return "E1PosterVO";
      }

      // Names ending in _M select Monologue, and so does a missing clip or a missing name.
      if (voClip != null && voClip.nodeName != null && !voClip.nodeName.EndsWith("_M"))
      {
        return "Dialogue";
      }
      return "Monologue";
    }
  }
}
