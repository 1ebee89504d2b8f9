using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    [SerializeField]
    private float m_rotateSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * m_rotateSpeed * Time.deltaTime);
    }
}
