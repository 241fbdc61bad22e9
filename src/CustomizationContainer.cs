/*
 * Holds the character transform whose position and right axis the customization window uses to
 * order and locate outfit items.
 */
using UnityEngine;

public class CustomizationContainer : MonoBehaviour
{
    public GameObject m_charTransformObj;
}
