/*
 * Holds the session flow for a single-scene shooting game. GameDefine gathers the storage keys,
 * score values and ammo amounts shared with other scripts, and OpponentLevel describes a range of
 * prefab indices. GameController is a singleton that switches between STOPED, PLAYING and PAUSING,
 * resets the PlayerProfile counters and player object at each start, and spawns one opponent at a
 * time, cycling through level ranges without repeating a prefab until a range is used up. Bullets
 * and opponents call back into it to score, refill ammo, retire the current opponent and schedule
 * game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

  	
/// <summary>
/// GREEN_BULLET and PINK_BULLET are ammo refills and COIN_ITEM a coin reward, all used by Bullet;
/// NUM_OPPONENT_PER_LEVEL is how many spawns advance OppLevel.
/// </summary>
public static class GameDefine
{
    public const string KEY_SCORE = "score";
    public const string KEY_HISCORE = "hiscore";
    public const string KEY_COIN = "coin";
    public const string KEY_TUTORIAL = "totorial";
    public const string KEY_UNLOCK_ITEM = "unlockitem";
    public const string KEY_SKIN_EQUIPPED = "skinequipped";
    public const int SWISH_SCORE = 10;
    public const int GREAT_SCORE = 5;
    public const int LUCKY_SCORE = 2;
    public const string SWISH_SCORE_TXT = "PERFECT";
    public const string GREAT_SCORE_TXT = "SWISH";
    public const string LUCKY_SCORE_TXT = "GREAT";
    public const string NO_GUNS_TXT = "No Guns";
    public const string NO_BULLETS_TXT = "No Bullets";
    public const string NO_GUNS_DES_TXT = "Get new Gun to Revive";
    public const string NO_BULLETS_DES_TXT = "+5 Bullets to Revive";
    public const int AMOUNT_REVICE = 15;
    public static readonly int[] AMOUNT_ITEM = {0, 100, 250, 350, 400, 600};
    public const int GREEN_BULLET = 2;
    public const int PINK_BULLET = 5;
    public const int COIN_ITEM = 5;
    public const int NUM_OPPONENT_PER_LEVEL = 2;
    public const string RATE_POPUP_TITLE = "Are you having fun?";
    public const string RATE_POPUP_CONTENT = "Show Us how much you love and give it 5 Starts!";
}

/// <summary>
/// Half-open range of indices into m_opponentPrefaps: Random.Range(from, to) never returns to, so
/// from 2, to 5 draws 2, 3 or 4.
/// </summary>
[System.Serializable]
public class OpponentLevel
{
    public int from;
    public int to;
}

public class GameController : MonoBehaviour
{
    private static GameController s_instance;
    private GameState m_currentState;
    [SerializeField]
    private ChangeColor m_changeColor;
    [SerializeField]
    private CameraShake m_cameraShake;
    private Tutorial m_tutorial;
    [SerializeField]
    private GameObject m_tutorialOpponentPrefaps;
    [SerializeField]
    private List<GameObject> m_opponentPrefaps;
    [SerializeField]
    [Space]
    private List<OpponentLevel> m_opponentLevelsInfo;
    [SerializeField]
    private Transform m_startPointSpawn;
    [SerializeField]
    private Transform m_endPoint;
    [SerializeField]
    private GameObject m_mainPlayerPrefab;
    /// <summary>
    /// Percent chance, compared with a roll in 0 to 100, that the player may move after a spawn.
    /// </summary>
    [SerializeField]
    private float m_ratioMovePlayer;
    /// <summary>
    /// Movement can be enabled only once OppLevel is strictly above this value.
    /// </summary>
    [SerializeField]
    private int m_levelStartMovement;
    private GameObject m_goOpponentCurrent;
    private GameObject m_mainPlayer;
    private bool m_isTutorialInProcess;
    /// <summary>
    /// Prefab indices already used in the current cycle; cleared when every index of the current
    /// level range is present, and at each new game.
    /// </summary>
    private List<int> m_oppIDsSpawned;
    private int m_numOppInLevel;
    private int m_oppLevel;
    private Player m_player;


    private void Awake()
    {
        // The first controller to wake becomes the instance; any later copy destroys its own
        // GameObject.
        if(!s_instance)
        {
            s_instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        OnGameEnter();
        m_oppIDsSpawned = new List<int>();
    }

    #region GETTER_SETTER
    public static GameController Instance { get {return s_instance;} }
    public GameState GGameState { get {return m_currentState;} set {m_currentState = value;} }
    public bool IsCanShoot { get; set; }
    public bool IsCanSpawnNewOpponent { get; set; }
    /// <summary>
    /// Setting the level also restarts the per-level spawn count, so OppLevel++ in SpawnNewOpponent
    /// begins a fresh count.
    /// </summary>
    public int OppLevel { get { return m_oppLevel; } 
        set {
            m_oppLevel = value;
            m_numOppInLevel = 0;
        }
    }
    public bool IsTutorialInProcess
    {
        get { return m_isTutorialInProcess; }
        // Setting this flag, whatever the value, rebuilds the player object and switches the
        // profile's tutorial off so later games skip it.
        set
        {
            m_isTutorialInProcess = value;
            if(m_mainPlayer)
            {
                Destroy(m_mainPlayer);
            }
            m_mainPlayer = Instantiate(m_mainPlayerPrefab, Vector2.zero, Quaternion.identity);
            m_player = m_mainPlayer.transform.GetChild(0).GetComponent<Player>();
            PlayerProfile.Instance.IsTutorialOn = false;
            
        }
    }
    public GameOverMode GameOverInfo { get; set; }
    #endregion

    #region GAMESTATE
    public void OnGameEnter()
    {
        GGameState = GameState.STOPED;
        UIManager.Instance.OnUIMainGame();
        // Offers the rating popup after every third game, with NumGamePlayed at 3, 6 or 9 but not
        // 0; OnGameStart does the counting.
        if(PlayerProfile.Instance.NumGamePlayed % 3 == 0 && PlayerProfile.Instance.NumGamePlayed != 0)
        {
            UIManager.Instance.OpenRatePopup();
        }
        
    }

    /// <summary>
    /// Resets the whole round: the profile's ammo, score and coin counters, spawn history, level
    /// and player object, before choosing tutorial or normal spawning.
    /// </summary>
    public void OnGameStart()
    {
        GGameState = GameState.PLAYING;
        if(m_goOpponentCurrent)
        {
            Destroy(m_goOpponentCurrent);
        }
        m_changeColor.ChangeColorCall();
        IsCanShoot = true;
        IsCanSpawnNewOpponent = true;
        PlayerProfile.Instance.NumBullet = PlayerProfile.Instance.MaxBullet;
        PlayerProfile.Instance.Score = 0;
        PlayerProfile.Instance.NewScore = 0;
        PlayerProfile.Instance.Coin = 0;
        PlayerProfile.Instance.NewCoin = 0;
        m_oppIDsSpawned.Clear();
        m_numOppInLevel = 0;
        OppLevel = 0;
        if(m_mainPlayer)
        {
            Destroy(m_mainPlayer);
        }
        m_mainPlayer = Instantiate(m_mainPlayerPrefab, Vector2.zero, Quaternion.identity);
        m_player = m_mainPlayer.transform.GetChild(0).GetComponent<Player>();
        UIManager.Instance.OnUIInGame();
        PlayerProfile.Instance.NumGamePlayed++;
        if(PlayerProfile.Instance.IsTutorialOn)
        {
            // The property replaces the player created just above and clears the tutorial switch;
            // the tutorial is then run by a Tutorial component on the opponent's first child.
            IsTutorialInProcess = true;
            SpawnOpponentTutorial();
            m_tutorial = m_goOpponentCurrent.transform.GetChild(0).GetComponent<Tutorial>();
            m_tutorial.StartTutorial();

        }
        else
        {
            StartCoroutine(SpawnNewOpponent());
        }
    }

    public void OnGameOver()
    {
        // Only the first of several scheduled game overs banks the round's Coin into TotalCoin and
        // shows the end screen.
        if(GGameState != GameState.STOPED)
        {
            GGameState = GameState.STOPED;
            PlayerProfile.Instance.TotalCoin += PlayerProfile.Instance.Coin;
            UIManager.Instance.OnUIEndGame();
        }
    }

    public void OnGamePause()
    {
        GGameState = GameState.PAUSING;
        UIManager.Instance.OnUIPauseGame();
    }

    public void OnGameResume()
    {
        GGameState = GameState.PLAYING;
        UIManager.Instance.OnUIResumeGame();
    }

    public void OnGameContinue()
    {
        // Undoes the banking done in OnGameOver so the round's coins are not added twice when it
        // ends again.
        PlayerProfile.Instance.TotalCoin -= PlayerProfile.Instance.Coin;
        // An out-of-ammo run continues with 5 extra bullets, capped at MaxBullet; any other
        // reason, such as NO_GUNS, gets a fresh player object instead.
        if(GameOverInfo == GameOverMode.NO_BULLETS)
        {
            Instance.AddNumBullet(5);
        }
        else
        {
            if(m_mainPlayer)
            {
                Destroy(m_mainPlayer);
            }
            m_mainPlayer = Instantiate(m_mainPlayerPrefab, Vector2.zero, Quaternion.identity);
            m_player = m_mainPlayer.transform.GetChild(0).GetComponent<Player>();
        }
        GGameState = GameState.PLAYING;
        UIManager.Instance.OnUIContinueGame();
    }
    #endregion

    #region SPAWN_OPPONENT
    public void SpawnOpponentTutorial()
    {
        m_goOpponentCurrent = Instantiate(m_tutorialOpponentPrefaps, m_startPointSpawn.position, Quaternion.identity);
        m_goOpponentCurrent.GetComponent<Opponent>().MoveToTarget(m_endPoint.position);
    }

    /// <summary>
    /// Waits, wraps OppLevel to 0 past the last level, draws an unused prefab index from that
    /// level's range, spawns it heading to m_endPoint, then advances the level after enough spawns
    /// and rolls whether the player may move.
    /// </summary>
    IEnumerator SpawnNewOpponent(float timeWaiting = 0)
    {
        yield return new WaitForSeconds(timeWaiting);
        Debug.Log("Opponent Level ::: "+ OppLevel);
        if(OppLevel >= m_opponentLevelsInfo.Count)
        {
            OppLevel = 0;
        }
        int rand = Random.Range(m_opponentLevelsInfo[OppLevel].from, m_opponentLevelsInfo[OppLevel].to);
        // Must run before the reroll loop: when every index of the range is used it clears the
        // history, so the loop can find a free index.
        CheckSpawnedFull();
        while(IsSpawned(rand))
        {
            rand = Random.Range(m_opponentLevelsInfo[OppLevel].from, m_opponentLevelsInfo[OppLevel].to);
        }
        m_oppIDsSpawned.Add(rand);
        m_goOpponentCurrent = Instantiate(m_opponentPrefaps[rand], m_startPointSpawn.position, Quaternion.identity);
        m_goOpponentCurrent.GetComponent<Opponent>().MoveToTarget(m_endPoint.position);
        m_numOppInLevel ++;
        // With NUM_OPPONENT_PER_LEVEL at 2, the second spawn of a level raises OppLevel, whose
        // setter resets the count to 0.
        if(m_numOppInLevel >= GameDefine.NUM_OPPONENT_PER_LEVEL)
        {
            OppLevel ++;
        }
        if(m_player)
        {
            float randRate = Random.Range(0f, 100f);
            // Example: with m_levelStartMovement 2 and m_ratioMovePlayer 30, movement is enabled
            // from level 3 on for rolls of 30 or less, about 30% of spawns.
            if(OppLevel > m_levelStartMovement
            && randRate <= m_ratioMovePlayer)
            {
                m_player.EnableMovement(true);
            }
            else
            {
                m_player.EnableMovement(false);
            }
        }
    }

    bool IsSpawned(int id)
    {
        foreach(int idSpawned in m_oppIDsSpawned)
        {
            if(id == idSpawned)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the spawn history when every index in the current level's range, from inclusive to
    /// exclusive, is already in it; an empty range counts as full.
    /// </summary>
    void CheckSpawnedFull()
    {
        bool isFull = true;
        for (int i = m_opponentLevelsInfo[OppLevel].from; i < m_opponentLevelsInfo[OppLevel].to; i++)
        {
            if(!IsSpawned(i))
            {
                isFull = false;
            }
        }
        if(isFull)
        {
            m_oppIDsSpawned.Clear();
        }
    }

    /// <summary>
    /// IsCanSpawnNewOpponent stops a second hit from scheduling another spawn; Opponent sets it
    /// back to true when the next one reaches its target.
    /// </summary>
    public void CloseOpponentCurrent()
    {
        m_goOpponentCurrent.GetComponent<Opponent>().CloseOpponent();
        if(IsCanSpawnNewOpponent)
        {
            IsCanSpawnNewOpponent = false;
            StartCoroutine(SpawnNewOpponent(1f));
        }
    }
    #endregion

    #region LOGIC
    /// <summary>
    /// Each score also recolours the scene and blocks shooting; Opponent re-enables shooting when
    /// the next one reaches its target point.
    /// </summary>
    public void AddScore(int score)
    {
        PlayerProfile.Instance.NewScore += score;
        UIManager.Instance.UpdateScoreUI();
        m_changeColor.ChangeColorCall();
        IsCanShoot = false;
    }

    public void AddCoin(int coin)
    {
        Debug.Log("Add coin: " + coin);
        PlayerProfile.Instance.NewCoin += coin;
        UIManager.Instance.UpdateCoinUI();
    }
    
    /// <summary>
    /// Caps at MaxBullet: with 8 of 10 bullets, adding 5 gives 10 rather than 13.
    /// </summary>
    public void AddNumBullet(int bullet)
    {
        if(PlayerProfile.Instance.NumBullet + bullet > PlayerProfile.Instance.MaxBullet)
        {
            PlayerProfile.Instance.NumBullet = PlayerProfile.Instance.MaxBullet;
        }
        else
        {
            PlayerProfile.Instance.NumBullet += bullet;
        }
        UIManager.Instance.UpdateBulletListUI();
    }

    /// <summary>
    /// Called from each bullet's OnDestroy; with zero or fewer bullets left, schedules game over
    /// after 1 s with the NO_BULLETS reason.
    /// </summary>
    public void CheckBulletGame()
    {
        if(PlayerProfile.Instance.NumBullet <= 0)
        {
            GameOverCalling(1f);
            GameOverInfo = GameOverMode.NO_BULLETS;
        }
    }

    public void GameOverCalling(float timeWait)
    {
        StartCoroutine(WaitingGameOver(timeWait));
    }

    /// <summary>
    /// Delays OnGameOver by timeWait seconds; its state check ignores duplicates scheduled in the
    /// meantime.
    /// </summary>
    IEnumerator WaitingGameOver(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        OnGameOver();
    }

    public void CameraShakeOn()
    {
        // CameraShake jitters the camera while this is above zero, so each gate hit gives a 0.1 s
        // shake at decreaseFactor 1.
        m_cameraShake.shakeDuration = 0.1f;
    }
    #endregion
}
