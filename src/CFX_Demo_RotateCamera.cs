/*
 * Orbits the object around rotationCenter about world up at speed degrees per second, while the
 * shared static rotating flag is set.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
    public static bool rotating = true;

    public Transform rotationCenter;
    public float speed = 30f;

    // Update is called once per frame
    void Update()
    {
        if (rotating)
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
    }
}
