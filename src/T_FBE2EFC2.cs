using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Collects the face and body bone transforms of a character and caches them for animation modules.
/// </summary>
public class T_FBE2EFC2 : MonoBehaviour, ST_IAssetModificationProcessable
{
    public Transform m_mouthRoot;
    public Transform m_faceRoot;
    public List<string> m_boneList = new List<string>();

    private Transform[] m_bakedBones;
    private Transform[] m_bakedBodyBones;

    public void ProcessAssetModification()
    {
    }

    /// <summary>
    /// Replaces the stored bone names only when they differ, and leaves them as they are when the
    /// fresh list is null or empty.
    /// </summary>
    public void UpdateBoneList(bool isLive)
    {
        List<string> temp = T_86C67928.GetBoneList(transform.gameObject);
        if (temp == null || temp.Count == 0)
        {
            return;
        }

        bool isChanged = false;
        if (temp.Count != m_boneList.Count)
            isChanged = true;
        else
        {
            // Except ignores duplicates, so with equal counts a list that only repeats or reorders
            // names still counts as unchanged.
            List<string> isDifferent = temp.Except(m_boneList).ToList();
            if (isDifferent.Count > 0)
                isChanged = true;
        }

        if (isChanged)
            m_boneList = temp;
    }

    /// <summary>
    /// Gets the baked bones for a given character.
    /// </summary>
    /// <param name="bakeType"> 0 = facial baked bones (all bones except EyeBall,Hair),
    /// 1 = body baked bones (all bones except Hair, Face_Root, Earring).</param>
    public Transform[] GetBakedBones(ushort bakeType)
    {
        // if the bones haven't been baked yet and this character has a face root
        if ((bakeType == 0 ? m_bakedBones : m_bakedBodyBones) == null && m_faceRoot != null)
        {
            // facial bones
            if (bakeType == 0)
            {
                // Find Face_Root
                Transform faceroot = m_faceRoot;
                // The face root may be Face_Root itself or a parent of it, so the deep search runs
                // only when the names differ.
                if (!m_faceRoot.name.Equals("Face_Root"))
                {
                    faceroot = Actors.ActorInstance.FindDeepChild(m_faceRoot, "Face_Root");
                }

                if (faceroot != null)
                {
                    // GetComponentsInChildren includes the root itself, so Face_Root stays in the
                    // facial set.
                    List<Transform> bones = new List<Transform>(faceroot.GetComponentsInChildren<Transform>());

                    // Walking backwards keeps the indices of bones not yet checked valid while
                    // RemoveAt shifts the rest.
                    for (int i = bones.Count - 1; i >= 0; i--)
                    {
                        if (bones[i].name.Contains("Eyeball") || bones[i].name.Contains("Hair"))
                        {
                            bones.RemoveAt(i);
                        }
                    }

                    m_bakedBones = bones.ToArray();
                }
            }
            else
            {
                List<Transform> bones = new List<Transform>(m_faceRoot.GetComponentsInChildren<Transform>());
                // remove hair, faceroot, and earring, they are on their own rig
                for (int i = bones.Count - 1; i >= 0; i--)
                {
                    // Unlike the facial filter, this match ignores case, so "Hair" and "HAIR" are
                    // both removed.
                    if (bones[i].name.ToLowerInvariant().Contains("hair") ||
                        bones[i].name.ToLowerInvariant().Contains("face_root") ||
                        bones[i].name.ToLowerInvariant().Contains("earring"))
                    {
                        bones.RemoveAt(i);
                    }
                }

                if (T_A6E913D1.Instance != null)
                {
                    LevelBundleInfo level = T_A6E913D1.Instance.m_levelManager.CurrentLoadedLevel;
                    if (level != null)
                    {
                        if (level.Name.ToUpperInvariant().Contains("E2_S05_A")
                            && gameObject.name.ToUpperInvariant().Contains("CH_M_VICTORIA_TEMPEST"))
                        {
                            // Adds an extra empty child under the face root only for this
                            // character in this level, so the body set gets one more bone there.
                            GameObject phobiaPlane = new GameObject();
                            phobiaPlane.transform.SetParent(m_faceRoot);
                            bones.Add(phobiaPlane.transform);
                        }
                    }
                }

                // The body result is cached apart from the facial one, so each bakeType keeps
                // its own set.
                m_bakedBodyBones = bones.ToArray();
            }
        }

        if (bakeType != 0)
            return m_bakedBodyBones ?? (m_bakedBodyBones = new Transform[0]);

        // guarantee that we still return an array so all modules can do bone searches on it
        if (m_bakedBones == null)
            m_bakedBones = new Transform[0];

        // Never null, though an empty array when no face root was found.
        return m_bakedBones;
    }

    /// <summary>
    /// Gets the bone with the shortest path to the object.
    /// </summary>
    /// <returns>The bone with the shortest path to the object.</returns>
    public Transform GetShortestPathBone()
    {
        // Picks the skinned bone with the fewest ancestors, and on a tie keeps the first one
        // found.
        Transform bone = null;

        SkinnedMeshRenderer[] smrs = transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        if (smrs != null && smrs.Length > 0)
        {
            int depth = -1;
            for (int i = 0; i < smrs.Length; i++)
            {
                for (int j = 0; j < smrs[i].bones.Length; j++)
                {
                    int dist = GetTransformDepth(smrs[i].bones[j]);
                    // Depth -1 means no bone has been seen yet.
                    if (depth == -1 || dist < depth)
                    {
                        depth = dist;
                        bone = smrs[i].bones[j];
                    }
                }
            }
        }

        if (bone == null)
        {
            // Used when no skinned mesh has bones, and after that the character's own transform.
            bone = transform.FindChild("Hips");
        }

        // If no hips, set it to the core component
        if (bone == null)
        {
            bone = transform;
        }

        return bone;
    }

    /// <summary>
    /// Builds a root-first path, for example Root/Hips/Spine for a Spine under Hips under Root.
    /// </summary>
    public static string GetFullTransformPath(Transform b)
    {
        System.Text.StringBuilder path = new System.Text.StringBuilder();

        path.Append(b.name);
        for (Transform current = b.parent; current != null; current = current.parent)
        {
            path.Insert(0, "/");
            path.Insert(0, current.name);
        }

        return path.ToString();
    }

    /// <summary>
    /// Counts the transform itself, so a root gives 1 and its child gives 2.
    /// </summary>
    public static int GetTransformDepth(Transform b)
    {
        int index = 1;
        for (Transform current = b.parent; current != null; current = current.parent)
        {
            index++;
        }

        return index;
    }
}
