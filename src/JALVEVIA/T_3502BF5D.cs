/*
 * Describes one episode: its name key, key art, per-platform product ids, and the level and menu
 * nodes beneath it. PostLoadLate starts the key art loads, gathers every descendant level and menu
 * node, and indexes levels by lowercased node name. Key art arrives through two callbacks. A
 * callback ignores a load whose record was dropped, and clears the record on failure so a later
 * LoadKeyArt can retry. Otherwise it loads the texture and asks the scene selection window, if one
 * is open, to refresh this episode's image.
 */
using System;
using System.Collections.Generic;
using _15C6DD6D9;
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

namespace JALVEVIA
{
	public class T_3502BF5D : T_5F9933AE
	{
		public string nameKey { get; set; }
		public string keyArt { get; set; }
		public string keyArtSmall { get; set; }
		public string prodIdXB { get; set; }
		public string prodIdPS4 { get; set; }
		public string prodIdSteam { get; set; }

		[T_F7663028]
		public T_224FE4D7 initialMenu { get; set; }

		[T_F7663028]
		public T_224FE4D7 finishedEpisodeMenu { get; set; }

		[T_4AB6F8E1]
		public Texture2D keyArtTexture { get; set; }

		[T_4AB6F8E1]
		public Texture2D keyArtSmallTexture { get; set; }

		[T_4AB6F8E1]
		public List<T_D81BBCF4> levels { get; set; }

		[T_4AB6F8E1]
		public Dictionary<string, T_D81BBCF4> levelDict { get; set; }

		[T_4AB6F8E1]
		public List<T_224FE4D7> menuLevels { get; set; }

		private T_A657315E m_keyArtBundle;
		private T_A657315E m_keyArtSmallBundle;

		/// <summary>
		/// -1 marks the number as not yet derived; the getter fills it on first read.
		/// </summary>
		private int m_episodeNumber = -1;
		[T_4AB6F8E1]
		public int episodeNumber
		{
			get
			{
				if (m_episodeNumber < 0)
				{
					// Example: node name "E3" lowercases to "e3", loses every "e" and parses to 3.
					// If parsing fails, TryParse stores 0, which is then cached because it is not
					// below zero.
					string episodeString = this.nodeName.ToLowerInvariant();

					episodeString = episodeString.Replace("e", string.Empty);

					int.TryParse(episodeString, out m_episodeNumber);
				}

				return m_episodeNumber;
			}

			set { m_episodeNumber = value; }
		}

		public override void PostLoadLate()
		{
			base.PostLoadLate();

			LoadKeyArt();

			this.levels = new List<T_D81BBCF4>();
			this.GetChildrenOfTypeRecursively<T_D81BBCF4>(levels);

			this.menuLevels = new List<T_224FE4D7>();
			this.GetChildrenOfTypeRecursively<T_224FE4D7>(menuLevels);

			this.levelDict = new Dictionary<string, T_D81BBCF4>();

			for (int i = 0; i < levels.Count; i++)
			{
				// Keys are lowercased, so lookups must use lowercase names; Add throws if two
				// levels share a name ignoring case.
				levelDict.Add(levels[i].nodeName.ToLowerInvariant(), levels[i]);
			}
		}

		public void LoadKeyArt()
		{
			// The large key art record gates a repeat call; the small record also gates its own
			// load. Each record is created before its
			// load is requested, so the callback can tell a live load from one dropped by
			// UnloadKeyArt.
			if (m_keyArtBundle == null)
			{
				if (!string.IsNullOrEmpty(keyArt))
				{
					m_keyArtBundle = new T_A657315E();

					if (keyArt.StartsWith("UI/"))
					{
						keyArt = keyArt.Substring(3);
					}

					m_keyArtBundle.bundleName = keyArt + T_317B260D.BUNDLE_POSTFIX;
					SimpleBundleLoader.LoadDLCBundle(m_keyArtBundle.bundleName, EpKeyArtLoaded, null);
				}

				if (m_keyArtSmallBundle == null && !string.IsNullOrEmpty(keyArtSmall))
				{
					m_keyArtSmallBundle = new T_A657315E();
					m_keyArtSmallBundle.bundleName = keyArtSmall + T_317B260D.BUNDLE_POSTFIX;
					SimpleBundleLoader.LoadDLCBundle(m_keyArtSmallBundle.bundleName, EpKeyArtSmallLoaded, null);
				}
			}
		}

		public bool EpKeyArtLoaded(AssetBundle bundle, object context)
		{
			// A null record means UnloadKeyArt ran while this load was pending, so the arriving
			// bundle is ignored.
			if (m_keyArtBundle == null)
			{
				T_EF48DC26.Msg("Episode key art marked for unload before it finished loading. Ignoring it.");
				return true;
			}

			if (bundle == null)
			{
				T_EF48DC26.ErrorMsg("Failed to load the episode key art! " + m_keyArtBundle.bundleName);
				// Clearing the record lets the next LoadKeyArt call request the bundle again.
				m_keyArtBundle = null;
				return true;
			}

			m_keyArtBundle.assetBundle = bundle;

			string assetName = keyArt;
			// The asset name is the key art path after its last slash, or the whole path when it
			// has none.
			int vector2 = assetName.LastIndexOf("/");
			if (vector2 > -1)
			{
				assetName = assetName.Substring(vector2 + 1);
			}

			keyArtTexture = m_keyArtBundle.assetBundle.LoadAsset(assetName, typeof(Texture2D)) as Texture2D;

			EpisodeSelectWindow w = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
			if (w != null)
			{
				w.UpdateTexture(this);
			}

			return true;
		}

		public bool EpKeyArtSmallLoaded(AssetBundle bundle, object context)
		{
			if (m_keyArtSmallBundle == null)
			{
				T_EF48DC26.Msg("Small episode key art marked for unload before it finished loading. Ignoring it.");
				return true;
			}

			if (bundle == null)
			{
				T_EF48DC26.ErrorMsg("Failed to load the small episode key art! " + m_keyArtSmallBundle.bundleName);
				m_keyArtSmallBundle = null;
				return true;
			}

			m_keyArtSmallBundle.assetBundle = bundle;

			string assetName = keyArtSmall;
			int vector2 = assetName.LastIndexOf("/");
			if (vector2 > -1)
			{
				assetName = assetName.Substring(vector2 + 1);
			}

			keyArtSmallTexture = m_keyArtSmallBundle.assetBundle.LoadAsset(assetName, typeof(Texture2D)) as Texture2D;

			EpisodeSelectWindow w = T_E7B3064D.Singleton.GetWindow<EpisodeSelectWindow>("SceneSelectionWindow");
			if (w != null)
			{
				w.UpdateTexture(this);
			}

			return true;
		}

		/// <summary>
		/// Releases the large key art only: Unload(true) frees the bundle together with assets
		/// loaded from it. Dropping the record makes a pending callback ignore its result and lets
		/// LoadKeyArt start a new load.
		/// </summary>
		public void UnloadKeyArt()
		{
			keyArtTexture = null;
			if (m_keyArtBundle != null && m_keyArtBundle.assetBundle != null)
			{
				m_keyArtBundle.assetBundle.Unload(true);
				m_keyArtBundle.assetBundle = null;
			}
			m_keyArtBundle = null;
		}

		/// <summary>
		/// Returns the Steam product id; the Xbox and PS4 ids are stored but not consulted by this
		/// method.
		/// </summary>
		public string GetEpisodeProductID()
		{
			return prodIdSteam;
		}
	}
}
