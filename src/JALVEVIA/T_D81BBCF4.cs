/*
 * Describes one playable scene: text keys, key art, location, a frame-rate setting, and the
 * graffiti, localization and analytic fallback nodes beneath it. PostLoadLate starts the key art
 * load, gathers those child nodes, and builds a LevelBundleInfo whose level, localization and
 * effects-file paths all derive from the node name. It then feeds that object the graffiti names
 * and localization sheet names. Key art uses a record plus a callback that loads the texture and
 * refreshes the scene selection window. NumCompletedGraffiti reads the current game state to count
 * completed graffiti.
 */
using System.Collections.Generic;
using _15C6DD6D9;
using _169E4A3E;
using _1A25B0A83;
using JALVEVIA;
using UnityEngine;

namespace JALVEVIA
{
	public class T_D81BBCF4 : T_5F9933AE
	{
		#region enum
		public enum eLocation
		{
			None,
			Overlook,
			Mill,
			Junkyard,
			AmberHouse,
			Hospital,
			PriceHouse,
			Campus,
			DramaLab,
			Tempest,
			Dorms,
			Upstairs,
			Attic,
			Backyard,
			Downstairs
		}

		public enum PlatformFPS
		{
			XB1X,
			PS4Pro
		}
		#endregion

		public string nameKey { get; set; }
		public string descriptionKey { get; set; }
		public string keyArt { get; set; }
		public eLocation location { get; set; }
		public int highFPS { get; set; }

		[T_4AB6F8E1]
		public Texture2D keyArtTexture { get; set; }

		[T_4AB6F8E1]
		public List<T_AE1BC6DD> graffitis { get; set; }

		[T_4AB6F8E1]
		public List<T_D14C8E7> localizeFiles { get; set; }

		[T_4AB6F8E1]
		public List<T_AFB8A2FB> analyticFallbackObjects { get; set; }

		[T_4AB6F8E1]
		public LevelBundleInfo loadLevel { get; set; }

		private T_A657315E m_keyArtBundle;

		public override void PostLoadLate()
		{
			base.PostLoadLate();

			LoadKeyArt();

			graffitis = new List<T_AE1BC6DD>();
			localizeFiles = new List<T_D14C8E7>();
			analyticFallbackObjects = new List<T_AFB8A2FB>();

			this.GetChildrenOfTypeRecursively(graffitis);
			this.GetChildrenOfTypeRecursively(localizeFiles);
			this.GetChildrenOfTypeRecursively(analyticFallbackObjects);

			// The node name needs at least six characters. Example: "E1_S01" gives folder "E1/"
			// and subfolder "S01/", skipping the character at index 2.
			string sceneFolderName = nodeName.Substring(0, 2) + "/";
			string sceneSubFolderName = nodeName.Substring(3, 3) + "/";

			string levelPath = nodeName + T_317B260D.BUNDLE_POSTFIX;
			string localizePath = nodeName + "_loc" + T_317B260D.BUNDLE_POSTFIX;

			// Built from the streaming assets root, the upper-cased name twice and the two
			// folders; only the file name keeps the original case.
			string backtalkFXFilePath = Application.streamingAssetsPath + "/Prototype/" + nodeName.ToUpper() + "/Cinematics/" + sceneFolderName + sceneSubFolderName + nodeName.ToUpper() + "/" + nodeName + ".dpf_ex.txt";

			loadLevel = new LevelBundleInfo(levelPath, localizePath, backtalkFXFilePath, true, OverrideDLC());

			string[] graffitiNames = null;

			if (graffitis.Count > 0)
			{
				graffitiNames = new string[graffitis.Count];
				for (int i = 0; i < graffitis.Count; i++)
				{
					graffitiNames[i] = graffitis[i].nodeName;
				}
			}
			else
			{
				graffitiNames = new string[] { string.Empty }; //Make sure we at least "load" a local/empty one!
			}

			loadLevel.InitGraffitiVariables(graffitiNames);

			for (int i = 0; i < localizeFiles.Count; i++)
			{
				// Each localization child's node name is appended as a sheet name, in child order.
				loadLevel.m_localizationSheets.Add(localizeFiles[i].nodeName);
			}
		}

		public void LoadKeyArt()
		{
			if (m_keyArtBundle == null && !string.IsNullOrEmpty(keyArt))
			{
				m_keyArtBundle = new T_A657315E();

				if (keyArt.StartsWith("UI/"))
				{
					keyArt = keyArt.Substring(3);
				}

				m_keyArtBundle.bundleName = keyArt + T_317B260D.BUNDLE_POSTFIX;
				SimpleBundleLoader.LoadDLCBundle(m_keyArtBundle.bundleName, SceneKeyArtLoaded, null);
			}
		}

		public int NumCompletedGraffiti()
		{
			int countComplete = 0;
			for (int i = 0; i < graffitis.Count; i++)
			{
				// A graffiti counts as complete when the game-state value stored under its node
				// name is above zero.
				countComplete += (T_A6E913D1.Instance.m_gameStateManager.GetCurrentModel().GetVal(graffitis[i].nodeName) > 0) ? 1 : 0;
			}

			return countComplete;
		}

		public bool SceneKeyArtLoaded(AssetBundle bundle, object context)
		{
			// A load that arrives after UnloadKeyArt has its bundle unloaded at once, so nothing
			// is left loaded without a record holding it.
			if (m_keyArtBundle == null)
			{
				T_EF48DC26.ErrorMsg("Key Art bundle was unloaded while being loaded, unloading bundle");
				if (bundle != null)
				{
					bundle.Unload(true);
				}
				return true;
			}

			if (bundle == null)
			{
				T_EF48DC26.ErrorMsg("Failed to load the scene key art! " + m_keyArtBundle.bundleName);
				m_keyArtBundle = null;
				return true;
			}

			m_keyArtBundle.assetBundle = bundle;

			string assetName = keyArt;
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

		public void UnloadKeyArt()
		{
			// Cancels a load still in flight under the same bundle name before releasing the
			// loaded bundle.
			SimpleBundleLoader.StopBundleLoad(keyArt + T_317B260D.BUNDLE_POSTFIX);
			keyArtTexture = null;
			if (m_keyArtBundle != null && m_keyArtBundle.assetBundle != null)
			{
				m_keyArtBundle.assetBundle.Unload(true);
				m_keyArtBundle.assetBundle = null;
			}
			m_keyArtBundle = null;
		}
	}
}
