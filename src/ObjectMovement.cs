/*
 * Moves the object back and forth between m_startPos and m_endPos at constant speed, reversing
 * whenever its x passes either end.
 */
using UnityEngine;

public class ObjectMovement : MonoBehaviour
{
    [SerializeField]
    private Transform m_startPos;
    [SerializeField]
    private Transform m_endPos;
    [SerializeField]
    private float m_speedMovement;
    private Vector2 m_fromPos;
    private Vector2 m_toPos;

    // Start is called before the first frame update
    void Start()
    {
        m_fromPos = m_startPos.position;
        m_toPos = m_endPos.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.x <= m_startPos.position.x)
        {
            m_fromPos = m_startPos.position;
            m_toPos = m_endPos.position;
        }
        else if (transform.position.x >= m_endPos.position.x)
        {
            m_fromPos = m_endPos.position;
            m_toPos = m_startPos.position;
        }
        // The direction is normalized, so m_speedMovement is in units per second whatever the
        // distance between the two points.
        transform.Translate((m_toPos - m_fromPos).normalized * m_speedMovement * Time.deltaTime);
    }
}
