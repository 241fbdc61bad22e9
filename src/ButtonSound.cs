/*
 * Empty component whose only content is an Add Component menu entry at Idol/UI/ButtonSound.
 */
using UnityEngine;

[AddComponentMenu("Idol/UI/ButtonSound")]
public class ButtonSound : MonoBehaviour
{
}
