/*
 * Drives the player body during play: while it is nearly still it nudges itself sideways, and each
 * tap below the top strip of the screen fires a bullet and kicks the body the opposite way. Update
 * reads the game state from GameController and the bullet count from PlayerProfile, and spends one
 * bullet per shot through GameController.AddNumBullet. The gun sprite and the bullet prefab both
 * follow the equipped skin id. While EnableMovement(true) is set, a hard point slides back and
 * forth within one unit of its start position; otherwise it stays at that position.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
    [SerializeField] private Vector2 m_forceValue;
    [SerializeField] private float m_torqueValue;
    [SerializeField] private GameObject m_point;
    [SerializeField] private GameObject m_target;
    [SerializeField] private List<GameObject> m_prefabBullets;
    [SerializeField] private SpriteRenderer m_srGun;
    [SerializeField] private GameObject m_hardPoint;
    [SerializeField] private float m_speedMove;

    private Rigidbody2D m_rigidbody;
    private bool m_moveToLeft = false, m_isMovement = false;
    /// <summary>
    /// Current sweep endpoints for the hard point; swapping them reverses its direction of travel.
    /// </summary>
    private Vector2 m_startPoint, m_endPoint;
    private Vector2 m_transMoveablePos;

    void Start()
    {
        m_rigidbody = gameObject.GetComponent<Rigidbody2D>();
        m_moveToLeft = true;
        m_srGun.sprite = UIManager.Instance.GetSpWeaponEquipped();
        m_isMovement = false;
        m_transMoveablePos = m_hardPoint.transform.position;
        m_startPoint = new Vector2(m_transMoveablePos.x - 1f, m_transMoveablePos.y);
        m_endPoint = new Vector2(m_transMoveablePos.x + 1f, m_transMoveablePos.y);
    }

    void Update()
    {
        // Each early return also skips the hard-point code at the end, so the hard point neither
        // moves nor resets while play is paused, bullets are gone or the tutorial runs.
        if (GameController.Instance.GGameState != GameState.PLAYING)
            return;

        if (PlayerProfile.Instance.NumBullet <= 0 || !GameController.Instance.IsCanShoot)
            return;

        if (GameController.Instance.IsTutorialInProcess)
            return;

        // Once the body has all but stopped, an impulse of 10 pushes it sideways, and the
        // direction alternates each time it comes to rest.
        if (Mathf.Abs(m_rigidbody.velocity.magnitude) <= 0.01f)
        {
            if (m_moveToLeft)
            {
                m_rigidbody.AddForce(-Vector2.right * 10, ForceMode2D.Impulse );
            }
            else
            {
                m_rigidbody.AddForce(Vector2.right * 10, ForceMode2D.Impulse );

            }
            m_moveToLeft = !m_moveToLeft;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Taps in the top 200 pixels are ignored and spend no bullet.
            if (Input.mousePosition.y > Screen.height - 200)
                return;

            Vector2 direction = (m_point.transform.position - m_target.transform.position).normalized;
            m_moveToLeft = !m_moveToLeft;

            // Velocity is cleared so the recoil replaces the current motion; multiplying two
            // Vector2 values scales each axis separately.
            m_rigidbody.velocity = Vector2.zero;

            m_rigidbody.AddForce(direction * m_forceValue);
            m_rigidbody.angularVelocity = 0f;

            // The spin opposes the shot's horizontal part: a direction of (0.6, 0.8) with
            // m_torqueValue 100 gives a torque of -60.
            m_rigidbody.AddTorque(-direction.x * m_torqueValue);
            var bullet = Instantiate(m_prefabBullets[PlayerProfile.Instance.SkinIdEquipped], m_target.transform.position, Quaternion.identity);
            bullet.GetComponent<Bullet>().Shooting(direction * -1);
            GameController.Instance.AddNumBullet(-1);
        }
        if (m_isMovement) {
            // The hard point moves at m_speedMove units per second and turns at origin ±1. For
            // example, from x 0 it heads right until x ≥ 1, then left until x ≤ -1.
            m_hardPoint.transform.Translate((m_endPoint - m_startPoint).normalized * m_speedMove * Time.deltaTime);
            if(m_hardPoint.transform.position.x <= m_transMoveablePos.x -1f)
            {
                m_startPoint = new Vector2(m_transMoveablePos.x - 1f, m_transMoveablePos.y);
                m_endPoint = new Vector2(m_transMoveablePos.x + 1f, m_transMoveablePos.y);
            }
            if (m_hardPoint.transform.position.x >= m_transMoveablePos.x + 1f)
            {
                m_startPoint = new Vector2(m_transMoveablePos.x + 1f, m_transMoveablePos.y);
                m_endPoint = new Vector2(m_transMoveablePos.x - 1f, m_transMoveablePos.y);
            }
        } else {
            m_hardPoint.transform.position = m_transMoveablePos;
        }
    }

    public void EnableMovement(bool isMove) {
        m_isMovement = isMove;
    }
}
