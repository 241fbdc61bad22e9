/*
 * Each frame, lines up this object's forward and up with the main camera's.
 */
using UnityEngine;

public class WH_MagicParticle_LookAt : MonoBehaviour
{
    void Update()
    {
        if (MainCameraUtility.main != null)
            transform.LookAt(transform.position + (MainCameraUtility.main.transform.rotation * Vector3.forward), MainCameraUtility.main.transform.rotation * Vector3.up);
    }
}
