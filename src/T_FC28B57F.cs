using UnityEngine;

/// <summary>
/// Marker component the character controller puts on the character.
/// </summary>
public class T_FC28B57F : MonoBehaviour
{
}
