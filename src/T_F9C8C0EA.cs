using UnityEngine;

/// <summary>
/// Watermark that GameMaster adds when the asset config carries one.
/// </summary>
public class T_F9C8C0EA : MonoBehaviour
{
	public string WatermarkString;
}
