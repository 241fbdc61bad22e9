/*
 * A poster page that never shows through the generic flag and always counts as seen. Its
 * visibility is tracked per location instead, with flags built from the texture name. An
 * imageOverride data tag replaces the texture name and hides the poster at every location.
 * Triggered text goes to whichever of the journal, poster or treasure map windows is open, checked
 * in that order.
 */
using System;
using UnityEngine;
using _169E4A3E;

namespace _15C6DD6D9
{
  [Serializable]
  public class T_76D7E5BB : T_BA92A050
  {
    /// <summary>
    /// Key looked up in dataTags; when present, its value replaces textureName.
    /// </summary>
    const string ImageOverrideTag = "imageOverride";
    
    [field: NonSerialized]
    public string textureName
    {
      private get;
      set;
    }

    [field: NonSerialized]
    public string location { get; set; }


    public override bool ShouldShow
    {
      get { return false; }
      set { }
    }

    public override string ShouldShowSaveName
    {
      get
      {
        // The name is lower-cased, so textures that differ only in case share one flag.
        return "Show_Poster" + GetTextureName().ToLowerInvariant();
      }
    }

    public override bool Seen
    {
      get
      {
        return true;
      }
      set { }
    }

    public string GetTextureName()
    {
      string value = "";
      if( dataTags != null && dataTags.TryGetValue(ImageOverrideTag, out value))
      { return value; }
      return textureName;
    }

		public bool ShouldShowAtLocation(string locationName)
		{
      string value = "";
      // A poster with an override tag never shows at a location, whatever its flag says.
      if (dataTags != null && dataTags.TryGetValue(ImageOverrideTag, out value))
      { return false; }
			// The flag name joins the show save name and the location, with spaces turned into
			// underscores. Example: texture Dock and location Old Pier give
			// Show_Posterdock_Old_Pier.
			return T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetFlag(ShouldShowSaveName + "_" + locationName.Replace(" ", "_"));
		}

		public void SetShouldShowAtLocation(string locationName, bool show)
		{
			// Writes the same flag that ShouldShowAtLocation reads, even when an override tag
			// would make that read return false.
			T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().SetFlag(ShouldShowSaveName + "_" + locationName.Replace(" ", "_"), show);
		}

    public override void TextTriggered(string text, string localizationKey)
    {
      base.TextTriggered(text, localizationKey);

			// Only the first open window in this order receives the text; with none of them open,
			// it goes nowhere.
			if (T_E7B3064D.Singleton.IsWindowOpen("JournalWindow"))
			{
				var journalWin = T_E7B3064D.Singleton.GetWindow<T_7F8868E>("JournalWindow");
				journalWin.TextTriggered(this, text, localizationKey, eJournalTab.kLocations);
			}
			else if (T_E7B3064D.Singleton.IsWindowOpen("PosterWindow"))
			{
				var posterWin = T_E7B3064D.Singleton.GetWindow<T_2CD30DA2>("PosterWindow");
				posterWin.TextTriggered(this, text, localizationKey);
			}
			else if (T_E7B3064D.Singleton.IsWindowOpen("TreasureMapWindow"))
			{
				var mapWin = T_E7B3064D.Singleton.GetWindow<T_2FD302B0>("TreasureMapWindow");
				mapWin.m_posters.TextTriggered(this, text, localizationKey);
			}
    }

  }
}
