/*
 * Slides an opponent up until its y reaches the target set by MoveToTarget, then reopens shooting
 * and spawning on the GameController once. CloseOpponent waits 0.3 s and sends it back down,
 * destroying it 10 units below the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Opponent : MonoBehaviour
{
    [SerializeField]
    private float m_speedMovement;
    [SerializeField]
    [Range(1, 10)]
    private int m_level;
    private Vector2 m_targetPoint;
    private bool m_isClosing;
    private bool m_isReadyToShoot;

    public int Level { get { return m_level;} }

    void Awake()
    {
        m_isReadyToShoot = false;
        // Defaulting the target to the spawn position means an opponent never given MoveToTarget
        // counts as arrived on its first frame.
        m_targetPoint = transform.position;
        m_isClosing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(transform.position.y < m_targetPoint.y 
        && !m_isClosing)
        {
            transform.Translate(Vector2.up * m_speedMovement * Time.deltaTime);
        }
        else if(transform.position.y >= m_targetPoint.y && !m_isReadyToShoot)
        {
            m_isReadyToShoot = true;
            GameController.Instance.IsCanShoot = true;
            GameController.Instance.IsCanSpawnNewOpponent = true;
        }
        if(m_isClosing)
        {
            transform.Translate(Vector2.down * m_speedMovement * Time.deltaTime);
            // Only y is compared, so the opponent is removed once it sinks 10 units below its
            // target height.
            if(transform.position.y < m_targetPoint.y - 10)
            {
                Destroy(gameObject);
            }
        }
    }

    public void MoveToTarget(Vector2 target)
    {
        m_targetPoint = target;
    }

    public void CloseOpponent()
    {
        StartCoroutine(WaitCloseOpponent());
    }

    IEnumerator WaitCloseOpponent()
    {
        yield return new WaitForSeconds(0.3f);
        m_isClosing = true;
    }
}
