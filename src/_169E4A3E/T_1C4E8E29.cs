using System;
using System.Collections.Generic;
using Projects;
using UnityEngine;

namespace _169E4A3E
{
    /// <summary>
    /// A loaded data project: the root node of one project file, with the assets and the other
    /// projects it references. ProjectManager fills the load-time fields.
    /// </summary>
    public class T_1C4E8E29 : T_C03E2C0
    {
        public delegate void ProjectLoadedCallback(T_1C4E8E29 project, object param);

        public string localizationSheet { get; set; }

        public List<ProjectReference> m_referencedProjects;

        [NonSerialized]
        public bool m_isDataProject;

        [NonSerialized]
        public ProjectLoadedCallback m_callback;

        /// <summary>
        /// The project handed to m_callback: the referencing parent for a reference load, this
        /// project otherwise.
        /// </summary>
        [NonSerialized]
        public object m_param;

        [NonSerialized]
        public AssetData m_loadedAsset;

        [NonSerialized]
        public List<ReferencedAsset> m_referencedAssets;

        [NonSerialized]
        public List<T_372799F9<T_1C4E8E29>> m_referencedProjectObjects;

        [NonSerialized]
        public int m_loadedReferenceProjects;

        /// <summary>
        /// Loads, each from its own file, the referenced assets that the project's bundle did not
        /// hold, and binds them as they arrive.
        /// </summary>
        public void LoadSeparates(bool fullyPathed, Transform parent)
        {
            if (m_referencedAssets == null)
            {
                return;
            }

            for (int i = 0; i < m_referencedAssets.Count; i++)
            {
                ReferencedAsset referencedAsset = m_referencedAssets[i];
                if (!referencedAsset.IsLoaded && !string.IsNullOrEmpty(referencedAsset.m_assetPathStr))
                {
                    T_317B260D.Singleton.LoadAsset(referencedAsset.m_assetPathStr, OnSeparateLoaded, referencedAsset, false, fullyPathed, true);
                }
            }
        }

        private bool OnSeparateLoaded(AssetData asset, object param)
        {
            (param as ReferencedAsset).LoadAsset(asset);
            return true;
        }
    }
}
