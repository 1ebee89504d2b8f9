/*
 * Drives a fired projectile: Shooting pushes its Rigidbody2D, and Unity's collision and trigger
 * callbacks then decide what it hit by tag. Solid hits on gates, bricks, the player, rope guns and
 * scoring zones spawn effects, report to the GameController singleton and destroy the bullet.
 * Trigger hits on ammo and coin pickups grant bullets or coins and leave the bullet flying. A
 * removal by hit or by the five-second lifetime timer runs OnDestroy, which asks the controller to
 * check for an empty magazine. Sounds play on throwaway GameObjects so they outlive the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private GameObject m_pointEffectPrefab;
    [SerializeField]
    private Vector2 m_force;
    [SerializeField]
    private GameObject m_hitPaintPrefab;
    [SerializeField]
    private GameObject m_hitSmokePuffPrefab;
    [SerializeField]
    private GameObject m_hitDrillAir;
    [SerializeField]
    private GameObject m_pickUpStar;
    [SerializeField]
    private GameObject m_hitPaintRedPrefab;
    [SerializeField]
    private AudioClip m_clipHitBulletItem;
    [SerializeField]
    private AudioClip m_clipHitCoinItem;
    [SerializeField]
    private AudioClip m_clipHitTarget;
    [SerializeField]
    private AudioClip m_clipHitObs;
    private Rigidbody2D m_rb;
    /// <summary>
    /// Set on the first scoring-zone hit, so a bullet that touches zones again in later collisions
    /// cannot score twice.
    /// </summary>
    bool m_isTriggered;
    
    private void Awake()
    {
        // Cached in Awake rather than Start so Shooting works when it is called right after the
        // bullet is instantiated.
        m_rb = GetComponent<Rigidbody2D>();
        m_isTriggered = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Lifetime cap: a bullet that hits nothing is removed after five seconds, which still runs
        // OnDestroy and the out-of-ammo check.
        Destroy(gameObject, 5);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Shooting(Vector2 direction)
    {
        // Component-wise product: m_force (300, 300) with direction (0.5, 1) gives (150, 300), so
        // each axis of m_force scales its own axis of the direction.
        m_rb.AddForce(m_force * direction);
    }

    /// <summary>
    /// The tag checks are separate ifs, so one contact can match several branches; the scoring
    /// branches test the collider from the first contact point instead of the collision's game
    /// object.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.CompareTag("Gate"))
        {
            Instantiate(m_hitPaintPrefab, gameObject.transform.position, Quaternion.identity);
            GameController.Instance.CameraShakeOn();
            Destroy(gameObject);
        }
        if (other.gameObject.CompareTag("Brick"))
        {
            // The drill effect is placed at the brick rather than at the bullet, then both brick
            // and bullet are removed.
            Instantiate(m_hitDrillAir, other.gameObject.transform.position, Quaternion.identity);
            AddAudioSrc(m_clipHitObs);
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
        if (other.gameObject.CompareTag("Player"))
        {
            Destroy(gameObject);
        }
        if (other.gameObject.CompareTag("RopeGun"))
        {
            // The reason is stored after scheduling; the game-over state itself changes only when
            // the 1.5 s wait ends.
            GameController.Instance.GameOverCalling(1.5f);
            GameController.Instance.GameOverInfo = GameOverMode.NO_GUNS;
            Destroy(gameObject);
            Destroy(other.gameObject);
        }
        // Highest zone first: the else-if chain picks SWISH_SCORE (10), GREAT_SCORE (5) or
        // LUCKY_SCORE (2) for the popup, and the flag blocks any later collision of this bullet
        // from entering the chain.
        if (other.contacts[0].collider.gameObject.CompareTag("10Point") && !(m_isTriggered))
        {
            m_isTriggered = true;
            GameObject itemObj = Instantiate(m_hitPaintRedPrefab, gameObject.transform.position, Quaternion.identity);
            // Parenting the splat to the zone makes it move with the target when the opponent
            // slides away.
            itemObj.transform.SetParent(other.contacts[0].collider.gameObject.transform);
            GameObject point = Instantiate(m_pointEffectPrefab, other.gameObject.transform.position, Quaternion.identity);
            point.GetComponent<PointEffect>().SetPoint(GameDefine.SWISH_SCORE);
            TriggeredOnTarget();
        }
        else if (other.contacts[0].collider.gameObject.CompareTag("5Point") && !(m_isTriggered))
        {
            m_isTriggered = true;
            GameObject itemObj = Instantiate(m_hitPaintRedPrefab, gameObject.transform.position, Quaternion.identity);
            itemObj.transform.SetParent(other.contacts[0].collider.gameObject.transform);
            GameObject point = Instantiate(m_pointEffectPrefab, other.gameObject.transform.position, Quaternion.identity);
            point.GetComponent<PointEffect>().SetPoint(GameDefine.GREAT_SCORE);
            TriggeredOnTarget();
        }
        else if (other.contacts[0].collider.gameObject.CompareTag("2Point") && !(m_isTriggered))
        {
            m_isTriggered = true;
            GameObject itemObj = Instantiate(m_hitPaintRedPrefab, gameObject.transform.position, Quaternion.identity);
            GameObject point = Instantiate(m_pointEffectPrefab, other.gameObject.transform.position, Quaternion.identity);
            itemObj.transform.SetParent(other.contacts[0].collider.gameObject.transform);
            point.GetComponent<PointEffect>().SetPoint(GameDefine.LUCKY_SCORE);
            TriggeredOnTarget();
        }
    }

    /// <summary>
    /// Shared ending for each scoring hit: plays the target sound, has the controller retire the
    /// current opponent, which may schedule the next one, and removes the bullet.
    /// </summary>
    private void TriggeredOnTarget()
    {
        AddAudioSrc(m_clipHitTarget);
        GameController.Instance.CloseOpponentCurrent();
        Destroy(gameObject);
    }

    /// <summary>
    /// Trigger contacts do not stop the bullet: ammo and coin pickups destroy only the item, while
    /// a rope destroys both itself and the bullet.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Bullet"))
        {
            BulletItem item = collision.gameObject.GetComponent<BulletItem>();
            GameObject smokeObj = Instantiate(m_hitSmokePuffPrefab, collision.gameObject.transform.position, Quaternion.identity);
            // Green items add GREEN_BULLET (2) and any other type adds PINK_BULLET (5), both
            // capped at the profile's MaxBullet by AddNumBullet; the smoke puff is tinted to
            // match.
            if(item.BulletType == BULLET_TYPE.GREEN_BULLET)
            {
                GameController.Instance.AddNumBullet(GameDefine.GREEN_BULLET);
                smokeObj.GetComponent<ParticleSystem>().startColor = new Color(0.13648954f, 0.99215686f, 0.0f, 0.6f);
            }
            else
            {
                smokeObj.GetComponent<ParticleSystem>().startColor = new Color(0.99215686f, 0.0f, 0.36523295f, 0.6f);
                GameController.Instance.AddNumBullet(GameDefine.PINK_BULLET);
            }
            AddAudioSrc(m_clipHitBulletItem);
            GameObject point = Instantiate(m_pointEffectPrefab, collision.gameObject.transform.position, Quaternion.identity);
            point.GetComponent<PointEffect>().SetBulletItem(item.BulletType);
            Destroy(collision.gameObject);
        }
        else if (collision.gameObject.CompareTag("Rope"))
        {
            Destroy(gameObject);
            Destroy(collision.gameObject);
        }
        else if (collision.gameObject.CompareTag("Coin"))
        {
            Instantiate(m_pickUpStar, collision.gameObject.transform.position, Quaternion.identity);
            GameController.Instance.AddCoin(GameDefine.COIN_ITEM);
            GameObject point = Instantiate(m_pointEffectPrefab, collision.gameObject.transform.position, Quaternion.identity);
            point.GetComponent<PointEffect>().SetCoinItem();
            AddAudioSrc(m_clipHitCoinItem);
            Destroy(collision.gameObject);
        }
    }

    /// <summary>
    /// Plays a clip on a new, unparented GameObject so the sound keeps going after the bullet is
    /// destroyed in the same frame; the object is removed after 1.5 s whatever the clip's length.
    /// </summary>
    void AddAudioSrc(AudioClip clip)
    {
        GameObject audioObj = new GameObject();
        AudioSource source = audioObj.AddComponent<AudioSource>();
        source.clip = clip;
        source.Play();
        Destroy(audioObj, 1.5f);
    }

    void OnDestroy()
    {
        // Runs on each removal of a bullet, hit or timeout, so the controller rechecks the ammo
        // count every time one is spent.
        GameController.Instance.CheckBulletGame();
    }
}
