/*
 * Declares an empty MonoBehaviour; attaching it adds no behaviour.
 */
using UnityEngine;
public class T_BCC0E183 : MonoBehaviour
{
}
