namespace Projects
{
    /// <summary>
    /// An asset that a project refers to by path, bound to the loaded asset (bundle or Resources)
    /// that holds it.
    /// </summary>
    public class ReferencedAsset
    {
        public string m_assetPathStr;

        /// <summary>
        /// The name the asset is stored under in a bundle; bundle loads use it when set.
        /// </summary>
        public string m_bundleGuidName;

        public UnityEngine.Object m_asset;

        private AssetData m_loadedAsset;

        public void LoadAsset(AssetData asset)
        {
            m_loadedAsset = asset;
            m_asset = (asset != null) ? asset.LoadSubAsset((asset.m_assetBundle != null && !string.IsNullOrEmpty(m_bundleGuidName)) ? m_bundleGuidName : m_assetPathStr) : null;
        }

        public void UnloadAsset()
        {
            if (m_loadedAsset != null)
            {
                m_loadedAsset.UnloadSubAsset(m_asset);
            }
            m_loadedAsset = null;
            m_asset = null;
        }
    }
}
