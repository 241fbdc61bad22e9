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

        public List<ProjectReference> m_referencedProjects { get; set; }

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
        public List<T_372799F9<T_1C4E8E29>> m_referencedProjectObjects = new List<T_372799F9<T_1C4E8E29>>();

        [NonSerialized]
        public int m_loadedReferenceProjects;

        /// <summary>
        /// Takes in the separately stored objects that the manifest ("stManifest") of the bundle
        /// the project was loaded with lists, puts each in place of its stand-in in this project
        /// and post-loads it under parent.
        /// </summary>
        public void LoadSeparates(bool fullyPathed, Transform parent)
        {
            if (m_loadedAsset == null || m_loadedAsset.m_assetBundle == null)
            {
                return;
            }

            TextAsset manifest = m_loadedAsset.m_assetBundle.LoadAsset("stManifest") as TextAsset;
            if (manifest == null)
            {
                return;
            }

            string[] entries = manifest.text.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < entries.Length; i++)
            {
                string assetPath = System.IO.Path.GetFileName(entries[i]);
                if (assetPath.Contains("stManifest"))
                {
                    continue;
                }

                TextAsset data = m_loadedAsset.m_assetBundle.LoadAsset(assetPath) as TextAsset;
                if (data == null)
                {
                    continue;
                }

                T_C03E2C0 separate = assetPath.EndsWith("pbl.bytes") ? T_E1035FC4.DeserializeFromBytes(data.bytes) as T_C03E2C0 : T_637DB83B.DeserializeJsonObject<T_C03E2C0>(data.text);
                if (separate != null && !(separate is T_1C4E8E29) && ReplaceSeparate(separate, parent))
                {
                    separate.PostLoad(parent);
                }
            }
        }

        /// <summary>
        /// Puts a separately stored object in place of the stand-in of this project that has its
        /// uniqueId. Returns false when the project has no such stand-in.
        /// </summary>
        public bool ReplaceSeparate(T_C03E2C0 separate, Transform parent)
        {
            if (separate == null || string.IsNullOrEmpty(separate.uniqueId))
            {
                return false;
            }

            return ReplaceSeparateIn(this, separate);
        }

        private bool ReplaceSeparateIn(T_C03E2C0 node, T_C03E2C0 separate)
        {
            if (node.m_children == null)
            {
                return false;
            }

            for (int i = 0; i < node.m_children.Count; i++)
            {
                T_C03E2C0 child = node.m_children[i];
                if (child == null || child == separate)
                {
                    continue;
                }
                if (child.uniqueId == separate.uniqueId)
                {
                    node.m_children[i] = separate;
                    separate.parent = node;
                    separate.m_owningProject = this;
                    return true;
                }
                if (ReplaceSeparateIn(child, separate))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
