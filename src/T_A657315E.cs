using UnityEngine;

/// <summary>
/// A bundle loaded through SimpleBundleLoader: its name, the loaded AssetBundle (filled in by the
/// load callback) and the object instantiated from it, if any.
/// </summary>
public class T_A657315E
{
	public string bundleName;
	public AssetBundle assetBundle;
	public GameObject instantiated;
}
