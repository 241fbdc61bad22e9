using UnityEngine;

/// <summary>
/// Marks the parent of a set of light fixtures; the fader T_64ABAC5C looks it up on its parents.
/// </summary>
public class T_365B4771 : MonoBehaviour
{
}
