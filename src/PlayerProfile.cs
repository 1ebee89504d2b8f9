/*
 * Keeps the player's counters and skin unlocks in one scene-wide instance, which other classes
 * reach through Instance. The current run's bullets, score and coins live only in memory, and
 * LoadDataProfile sets them to zero. The total coins, high score, tutorial flag, equipped skin id
 * and six skin states go to PlayerPrefs on every set, and LoadDataProfile reads them back.
 */
using UnityEngine;

public class PlayerProfile : MonoBehaviour {
    private static PlayerProfile s_instance;

    public int NewScore { get; set; } = 0;
    public int NumBullet { get; set; } = 0;
    public int MaxBullet { get; set; } = 0;
    public int NumGamePlayed { get; set; } = 0;
    public int Coin { get; set; } = 0;
    public int NewCoin { get; set; } = 0;

    // Public status
    private int m_score;
    private int m_hiScore;
    private bool m_isTutorialOn;
    private int m_totalCoin;

    //WeaponSkinStt for each skin
    private WeaponSkinStt[] m_skins = new WeaponSkinStt[6];
    /// <summary>
    /// Index into m_skins, and also into the weapon sprite list and the bullet prefab list.
    /// </summary>
    private int m_skinIdEquipped;
    

    private void Awake()
    {
        // The first instance is kept and later copies are destroyed; Destroy takes effect at the
        // end of the frame, so a copy still runs LoadDataProfile.
        if (!s_instance)
            s_instance = this;
        else Destroy(gameObject);

        LoadDataProfile();
    }

    public static PlayerProfile Instance => s_instance;


    #region "Setter and Getter Method"

    public int Score
    {
        get { return m_score; }
        set { m_score = value; }
    }

    public int TotalCoin
    {
        get { return m_totalCoin; }
        set { 
            m_totalCoin = value;
            PlayerPrefs.SetInt(GameDefine.KEY_COIN, m_totalCoin);
        }
    }

    public int HiScore
    {
        get { return m_hiScore; }
        set
        {
            m_hiScore = value;
            PlayerPrefs.SetInt(GameDefine.KEY_HISCORE, m_hiScore);
        }
    }

    public bool IsTutorialOn
    {
        get { return m_isTutorialOn; }
        set
        {
            m_isTutorialOn = value;
            // Stored as 1 or 0. A missing key loads as 1, so the tutorial is on for a fresh
            // profile.
            PlayerPrefs.SetInt(GameDefine.KEY_TUTORIAL, m_isTutorialOn ? 1 : 0);
        }
    }

    /// <summary>
    /// Writes every entry under KEY_UNLOCK_ITEM followed by its index.
    /// </summary>
    private WeaponSkinStt[] Skins
    {
        get { return m_skins; }
        set
        {
            m_skins = value;
            for (int i = 0; i < m_skins.Length; i++)
            {
                PlayerPrefs.SetInt(GameDefine.KEY_UNLOCK_ITEM + i, (int)m_skins[i]);
                Debug.Log("Skin Set: "+m_skins[i]);
            }
        }
    }

    /// <summary>
    /// id must be 0 to 5, because the array is fixed at six entries.
    /// </summary>
    public WeaponSkinStt GetSkin(int id) {
        return m_skins[id];
    }
    public void SetSkin(int id, WeaponSkinStt stt) {
        m_skins[id] = stt;
        PlayerPrefs.SetInt(GameDefine.KEY_UNLOCK_ITEM + id, (int)m_skins[id]);
    }

    
    public int SkinIdEquipped
    {
        get { return m_skinIdEquipped; }
        set
        {
            m_skinIdEquipped = value;
            PlayerPrefs.SetInt(GameDefine.KEY_SKIN_EQUIPPED, m_skinIdEquipped);
        }
    }

    #endregion
    public void LoadDataProfile()
    {
        m_score = 0;
        NewScore =  0;
        NumBullet = 0;
        MaxBullet = 0;
        Coin = 0;
        NewCoin = 0;

        m_hiScore = PlayerPrefs.GetInt(GameDefine.KEY_HISCORE,0);
        m_totalCoin = PlayerPrefs.GetInt(GameDefine.KEY_COIN, 0);
        m_isTutorialOn = PlayerPrefs.GetInt(GameDefine.KEY_TUTORIAL,1) == 1;

        // Skin 0 defaults to SELECTED, so a fresh profile has one skin equipped; the others
        // default to 0 cast to WeaponSkinStt.
        m_skins[0] = (WeaponSkinStt) PlayerPrefs.GetInt(GameDefine.KEY_UNLOCK_ITEM + 0, (int)WeaponSkinStt.SELECTED);

        for (int i = 1; i < m_skins.Length; i++)
        {
            m_skins[i] = (WeaponSkinStt) PlayerPrefs.GetInt(GameDefine.KEY_UNLOCK_ITEM + i);
            Debug.Log("Skin Get: "+m_skins[i]);
        }

        // The default of 0 points at skin 0, the one that starts SELECTED.
        m_skinIdEquipped = PlayerPrefs.GetInt(GameDefine.KEY_SKIN_EQUIPPED, 0);
    }
}
