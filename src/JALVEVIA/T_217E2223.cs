/*
 * Holds one video entry and loads its key art textures from DLC bundles once node loading
 * finishes. PostLoadLate strips a leading "UI/" from both art paths, then requests the large
 * bundle. When both paths then match, that one bundle serves both textures, and a boolean context
 * tells its callback to read the small texture too. Otherwise a second bundle is requested, and
 * its own callback fills the small texture. Each callback stores the bundle on its record and logs
 * and stops when the bundle is null; otherwise it looks the asset up by the path text after the
 * last slash.
 */
using _15C6DD6D9;
using _169E4A3E;
using _1A25B0A83;
using UnityEngine;

namespace JALVEVIA
{
    public class T_217E2223 : T_5F9933AE
	{
		#region enum

		public enum eVideoTab
		{
			kAfterTheStrange,
			kDevDiaries
		}
		#endregion

		public string filename { get; set; }
		public string nameKey { get; set; }
		public string descriptionKey { get; set; }
		public string keyArt { get; set; }
		public string keyArtSmall { get; set; }
		public eVideoTab videoType { get; set; }
		public bool available { get; set; }

		public Texture2D keyArtTexture;
		public Texture2D keyArtSmallTexture;

		private T_A657315E m_keyArtBundle;
		private T_A657315E m_keyArtSmallBundle;

		public override void PostLoadLate()
		{
			base.PostLoadLate();

			if (keyArt.StartsWith("UI/"))
			{
				keyArt = keyArt.Substring(3);
			}

			if (keyArtSmall.StartsWith("UI/"))
			{
				keyArtSmall = keyArtSmall.Substring(3);
			}

			// Compared after the prefix strip, so "UI/Art/Hero" and "Art/Hero" count as the same
			// art and share one bundle.
			bool equal = keyArt.Equals(keyArtSmall);

			m_keyArtBundle = new T_A657315E();
			m_keyArtBundle.bundleName = keyArt + T_317B260D.BUNDLE_POSTFIX;
			SimpleBundleLoader.LoadDLCBundle(m_keyArtBundle.bundleName, VideoKeyArtLoaded, equal);

			if (!equal)
			{
				m_keyArtSmallBundle = new T_A657315E();
				m_keyArtSmallBundle.bundleName = keyArtSmall + T_317B260D.BUNDLE_POSTFIX;
				SimpleBundleLoader.LoadDLCBundle(m_keyArtSmallBundle.bundleName, VideoKeyArtSmallLoaded, null);
			}
		}

		public bool VideoKeyArtLoaded(AssetBundle bundle, object context)
		{
			// True only when both paths matched in PostLoadLate, meaning this bundle also holds
			// the small texture.
			bool loadSmall = (bool)context;

			m_keyArtBundle.assetBundle = bundle;

			if (bundle == null)
			{
				T_EF48DC26.ErrorMsg("Failed to load the video key art! " + m_keyArtBundle.bundleName);
				return true;
			}

			string assetName = keyArt;
			// Example: "Videos/Art01" gives asset name "Art01"; a path with no slash is used
			// whole.
			int vector2 = assetName.LastIndexOf("/");
			if (vector2 > -1)
			{
				assetName = assetName.Substring(vector2 + 1);
			}

			keyArtTexture = m_keyArtBundle.assetBundle.LoadAsset(assetName, typeof(Texture2D)) as Texture2D;

			if (loadSmall)
			{
				assetName = keyArtSmall;
				vector2 = assetName.LastIndexOf("/");
				if (vector2 > -1)
				{
					assetName = assetName.Substring(vector2 + 1);
				}

				keyArtSmallTexture = m_keyArtBundle.assetBundle.LoadAsset(assetName, typeof(Texture2D)) as Texture2D;
			}
			return true;
		}

		public bool VideoKeyArtSmallLoaded(AssetBundle bundle, object context)
		{
			m_keyArtSmallBundle.assetBundle = bundle;

			if (bundle == null)
			{
				T_EF48DC26.ErrorMsg("Failed to load the video key art! " + m_keyArtSmallBundle.bundleName);
				return true;
			}

			string assetName = keyArtSmall;
			int vector2 = assetName.LastIndexOf("/");
			if (vector2 > -1)
			{
				assetName = assetName.Substring(vector2 + 1);
			}

			keyArtSmallTexture = m_keyArtSmallBundle.assetBundle.LoadAsset(assetName, typeof(Texture2D)) as Texture2D;

			return true;
		}
	}
}
