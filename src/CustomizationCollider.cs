using UnityEngine;

/// <summary>
/// Marks the collider an outfit of the wardrobe is picked by; required by CustomizationObject.
/// </summary>
public class CustomizationCollider : MonoBehaviour
{
}
