/*
 * Declares an empty MonoBehaviour; attaching it to a GameObject adds no behaviour.
 */
using UnityEngine;
public class T_31FF91D3 : MonoBehaviour
{
}
