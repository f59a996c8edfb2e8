/*
 * Each frame turns this object to face CarObject, if one is set, without moving it.
 */
using UnityEngine;

public class FlyCam : MonoBehaviour
{
    public Transform CarObject;

    void Update()
    {
        if (CarObject != null)
        {
            transform.rotation = Quaternion.LookRotation(CarObject.position - transform.position);
        }
    }
}
