/// <summary>
/// Reference from a data node to a loaded asset (prefab, clip, sound); m_asset is null until the
/// asset is loaded.
/// </summary>
public class T_1FCDEA54
{
	public UnityEngine.Object m_asset;
}
