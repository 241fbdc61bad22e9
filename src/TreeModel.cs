/*
 * Spins the object's local rotation about X and Z, starting from zero, at 10 degrees a second on
 * each axis.
 */
using UnityEngine;

public class TreeModel : MonoBehaviour
{
    private const float rotSpeed  =  10.0f;
    private const float wobbSpeed =  10.0f;

    private Vector3 wobbRot = Vector3.zero;

    private void Start()
    {

    }

    private void Update()
    {
        wobbRot.x = wobbRot.x + wobbSpeed * Time.deltaTime;
        wobbRot.z = wobbRot.z + wobbSpeed * Time.deltaTime;

        gameObject.transform.localRotation = Quaternion.Euler(wobbRot);
    }
}
