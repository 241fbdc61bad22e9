using UnityEngine;

public class DataGameObject : MonoBehaviour , ST_IAssetModificationProcessable
{
	public bool ps_looping;

	public float ps_duration = 1.0f;

	/// <summary>
	/// Empty: processing this asset makes no change.
	/// </summary>
	public void ProcessAssetModification()
	{
	}
}
