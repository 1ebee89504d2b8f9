/*
 * Gives the object a random local rotation at start, then moves it every frame along axis in its
 * own space, so that rotation sets its heading.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {

    private Vector3 dir;
    public Vector3 axis = Vector3.forward;
    public Vector3 rotation = Vector3.forward;
    public float speed = 30f;
    public bool gravity;
    
	// Use this for initialization
	void Start () {
        dir = new Vector3(
            Random.Range(0f, 360f),
            Random.Range(0f, 360f),
            Random.Range(0f, 360f)
            );
        // With the default rotation of forward, only a random z roll of 0 to 360 degrees is kept.
        dir.Scale(rotation);
        transform.localEulerAngles = dir;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
