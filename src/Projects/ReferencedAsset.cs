namespace Projects
{
    /// <summary>
    /// An asset that a project refers to by path, bound to the loaded asset (bundle or Resources)
    /// that holds it.
    /// </summary>
    public class ReferencedAsset
    {
        public string m_assetPathStr;

        public object m_asset;

        private AssetData m_loadedAsset;

        public bool IsLoaded
        {
            get
            {
                return m_loadedAsset != null;
            }
        }

        public void LoadAsset(AssetData asset)
        {
            m_loadedAsset = asset;
            m_asset = (asset != null) ? asset.LoadSubAsset(m_assetPathStr) : null;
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
