/*
 * Tags an ammo pickup with the BULLET_TYPE that Bullet reads.
 */
using UnityEngine;

public class BulletItem : MonoBehaviour
{
    [SerializeField]
    public BULLET_TYPE m_type;

    public BULLET_TYPE BulletType
    {
        get {return m_type;}
    }
}
