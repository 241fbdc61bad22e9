using UnityEngine;

/// <summary>
/// Enhanced-fidelity option of the display panel; the panel keeps it hidden.
/// </summary>
public class T_12B4FFCA : MonoBehaviour
{
}
