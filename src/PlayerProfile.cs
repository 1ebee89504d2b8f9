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
    private int m_skinIdEquipped;
    

    private void Awake()
    {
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
            PlayerPrefs.SetInt("coin", m_totalCoin);
        }
    }

    public int HiScore
    {
        get { return m_hiScore; }
        set
        {
            m_hiScore = value;
            PlayerPrefs.SetInt("hiscore", m_hiScore);
        }
    }

    public bool IsTutorialOn
    {
        get { return m_isTutorialOn; }
        set
        {
            m_isTutorialOn = value;
            PlayerPrefs.SetInt("totorial", m_isTutorialOn ? 1 : 0);
        }
    }

    private WeaponSkinStt[] Skins
    {
        get { return m_skins; }
        set
        {
            m_skins = value;
            for (int i = 0; i < m_skins.Length; i++)
            {
                PlayerPrefs.SetInt("unlockitem" + i, (int)m_skins[i]);
                Debug.Log("Skin Set: "+m_skins[i]);
            }
        }
    }

    public WeaponSkinStt GetSkin(int id) {
        return m_skins[id];
    }
    public void SetSkin(int id, WeaponSkinStt stt) {
        m_skins[id] = stt;
        PlayerPrefs.SetInt("unlockitem" + id, (int)m_skins[id]);
    }

    
    public int SkinIdEquipped
    {
        get { return m_skinIdEquipped; }
        set
        {
            m_skinIdEquipped = value;
            PlayerPrefs.SetInt("skinequipped", m_skinIdEquipped);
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

        m_hiScore = PlayerPrefs.GetInt("hiscore",0);
        m_totalCoin = PlayerPrefs.GetInt("coin", 0);
        m_isTutorialOn = PlayerPrefs.GetInt("totorial",1) == 1;

        m_skins[0] = (WeaponSkinStt) PlayerPrefs.GetInt("unlockitem" + 0, 2);

        for (int i = 1; i < m_skins.Length; i++)
        {
            m_skins[i] = (WeaponSkinStt) PlayerPrefs.GetInt("unlockitem" + i);
            Debug.Log("Skin Get: "+m_skins[i]);
        }

        m_skinIdEquipped = PlayerPrefs.GetInt("skinequipped", 0);
    }
}
