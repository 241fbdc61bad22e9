using UnityEngine;
using _1A25B0A83;

//============================================================================
//  USAGE
/// <summary>
/// Add this to any GameObject that does not have an Animator - eg. Materials
/// </summary>
//============================================================================
public class NonAnimatedEnvironmentObject : MonoBehaviour
{

}
