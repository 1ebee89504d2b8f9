/*
 * Moves the object every frame along a direction fixed once at start, and can add gravity as extra
 * displacement.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{

    private Vector3 dir;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public float speed = 30f;
    public bool gravity;

    // Use this for initialization
    void Start()
    {
        // All three components are positive before normalizing, so the raw direction always points
        // into the positive octant.
        dir = new Vector3(
            Random.Range(0f, 360f),
            Random.Range(0f, 360f),
            Random.Range(0f, 360f)
            ).normalized;
        // Scale zeroes whatever axis leaves out; with the default forward axis only z survives,
        // and baseDir is then added.
        dir.Scale(axis);
        dir += baseDir;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity)
            transform.Translate(Physics.gravity * Time.deltaTime);
    }
}
