/*
 * Holds serialized attachment transforms plus a hidden list of names; the asset-modification hook
 * does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ST_AccessPoints : MonoBehaviour, ST_IAssetModificationProcessable 
{
	// Serialized for usage by animators
	public List<Transform> m_attachmentPoints;


	[HideInInspector]
	public List<string> attachmentPoints;

	public void ProcessAssetModification()
    {
    }
}
