/*
 * Owns the screen panels, the score and coin texts, the bullet icons and the button handlers.
 * GameController calls its OnUI methods to switch between the main menu, in-game, game-over and
 * pause views. Button handlers forward to GameController, PlayerProfile, the weapon and shop
 * panels or Singleton<LannoZo>, and play a sound through AddAudioSrcToPlay. Bullet capacity equals
 * the number of icon children under the bullet container, and PlayerProfile's counters drive the
 * icons and the counting-up texts. A video request records WatchVideoID first, and
 * CallbackAdsVideo uses it to choose coins, a continue or extra bullets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    private static UIManager s_instance;

    // Popup
    [SerializeField] private PanelPopUp m_panelPopup;
    [SerializeField] private WeaponSkin m_weaponSkin;
    [SerializeField] private Shop m_shop;

    [SerializeField] private GameObject m_goInGamePanel;
    [SerializeField] private GameObject m_goMainMenuPanel;
    [SerializeField] private GameObject m_goGameOverPanel;
    [SerializeField] private GameObject m_goPausePanel;

    [SerializeField] private Text m_txtScoreIngame;
    [SerializeField] private Text m_txtScoreEndGame;
    [SerializeField] private Text m_txtHiScore;

    [SerializeField] private Text m_txtCoinIngame;
    [SerializeField] private Text m_txtCoinEndGame;
    [SerializeField] private Text m_txtTotalCoin;

    [SerializeField] private GameObject m_goBulletContent;
    [SerializeField] private GameObject m_goNewHiIcon;

    [SerializeField] private Sprite m_bulletIcon;
    [SerializeField] private Sprite m_bulletIconGray;

    [Space] [SerializeField] private List<Sprite> m_spWeaponSkins;
    [SerializeField] private Image m_imgWeaponEquipped;

    [SerializeField] private GameObject m_dialogPopup;
    [SerializeField] private Text m_txtGameOver;

    [SerializeField] private Text m_txtReviceDescription;

    [SerializeField] private AudioClip m_clipBttClick;
    [SerializeField] private AudioClip m_clipContinueGame;
    [SerializeField] private AudioClip m_clipEndGame;
    [SerializeField] private AudioClip m_clipDismiss;

    [SerializeField] private GameObject m_newGunNotification;
    [SerializeField] private Text m_txtCoinReward;

    /// <summary>
    /// One Image per child of m_goBulletContent, in child order; its count becomes the bullet
    /// capacity on each return to the main menu.
    /// </summary>
    List<Image> m_spBulletList;
    public int WatchVideoID { get; set; } = 0;
    /// <summary>
    /// Controls the new-gun notice. It starts equal to IsTutorialOn and is cleared once the gun
    /// selection is opened.
    /// </summary>
    private bool m_isNewGun = false;
    /// <summary>
    /// Counts game overs since the last interstitial; the third one shows an interstitial and
    /// resets the count.
    /// </summary>
    private int m_gameoverCount = 0;

    void Awake()
    {
        if (!s_instance)
            s_instance = this;
        else Destroy(gameObject);
    }

    public static UIManager Instance => s_instance;

    void Start()
    {
       
        // The list must exist before OnUIMainGame, which uses its count. PlayerProfile.Instance is
        // already set, because scene objects run Awake before any Start.
        m_spBulletList = new List<Image>();
        for (int i = 0; i < m_goBulletContent.transform.childCount; i++)
        {
            m_spBulletList.Add(m_goBulletContent.transform.GetChild(i).GetComponent<Image>());
        }
        UpdateWeaponEquipped();
        m_isNewGun = PlayerProfile.Instance.IsTutorialOn;
        m_gameoverCount = 0;
        OnUIMainGame();
        LSDebug.Log("LS Game Core", "Init New Scene");
        Singleton<LannoZo>.Instance.AddCallBackVideoLoadState(isLoaded => LSDebug.Log("LS Game Core", "Video load state: " + isLoaded));
        Singleton<LannoZo>.Instance.InitFromOnStart();
        Singleton<LannoZo>.Instance.ShowAdsBanner();
        LSDebug.Log("LS Game Core", "Call Show Ads");
    }

    public void OnUIMainGame()
    {
        m_dialogPopup.SetActive(false);
        m_goInGamePanel.SetActive(false);
        m_goMainMenuPanel.SetActive(true);
        m_goGameOverPanel.SetActive(false);
        m_goPausePanel.SetActive(false);

        m_newGunNotification.SetActive(m_isNewGun);
        m_goMainMenuPanel.GetComponent<Animator>().Play("PanelOpenAnim");

        m_txtTotalCoin.text = "" + PlayerProfile.Instance.TotalCoin;
        m_txtCoinReward.text = "+" + LSValueConfigs.LSAdsConfig.m_videoReward;

        // Refills bullets to capacity: with five icons, MaxBullet and NumBullet both become 5 and
        // every icon shows the full sprite.
        PlayerProfile.Instance.MaxBullet = m_spBulletList.Count;
        PlayerProfile.Instance.NumBullet = m_spBulletList.Count;
        foreach (var item in m_spBulletList)
        {
            item.sprite = m_bulletIcon;
        }
    }

    public void OnUIInGame()
    {
        m_goInGamePanel.SetActive(true);
        m_goMainMenuPanel.SetActive(false);
        m_goGameOverPanel.SetActive(false);
        m_goNewHiIcon.SetActive(false);
        m_goPausePanel.SetActive(false);

        m_goInGamePanel.GetComponent<Animator>().Play("PanelOpenAnim");

        UpdateBulletListUI();
        UpdateScoreUI();
        // Shows the current Score at once; UpdateScoreUI then counts up from there toward
        // NewScore.
        m_txtScoreIngame.text = "Score " + PlayerProfile.Instance.Score;
        m_txtCoinIngame.text = "0";
    }

    public void OnUIEndGame()
    {
        m_gameoverCount++;
        m_goInGamePanel.SetActive(false);
        m_goMainMenuPanel.SetActive(false);
        m_goGameOverPanel.SetActive(true); 
        m_goPausePanel.SetActive(false);

        m_goGameOverPanel.GetComponent<Animator>().Play("PanelOpenAnim");

        // HiScore's setter also writes to PlayerPrefs, so a new best is saved here.
        if (PlayerProfile.Instance.Score > PlayerProfile.Instance.HiScore) {
            m_goNewHiIcon.SetActive(true);
            PlayerProfile.Instance.HiScore = PlayerProfile.Instance.Score;
        }

        m_txtHiScore.text = "Best "+ PlayerProfile.Instance.HiScore;
        m_txtScoreEndGame.text = "Score "+ PlayerProfile.Instance.Score;
        m_txtCoinEndGame.text = "" + PlayerProfile.Instance.TotalCoin;

        if(GameController.Instance.GameOverInfo == GameOverMode.NO_GUNS) {
            m_txtGameOver.text = GameDefine.NO_GUNS_TXT;
            m_txtReviceDescription.text = GameDefine.NO_GUNS_DES_TXT;
        }
        else{
            m_txtGameOver.text = GameDefine.NO_BULLETS_TXT;
            m_txtReviceDescription.text = GameDefine.NO_BULLETS_DES_TXT;
        }

        AddAudioSrcToPlay(m_clipEndGame);
        // If the counter was 2 before this call, it reaches 3, the interstitial shows and the
        // counter returns to 0, so every third game over shows one.
        if (m_gameoverCount >= 3) {
            Singleton<LannoZo>.Instance.ShowAdsInterstitial();
            m_gameoverCount = 0;
        }
    }

    public void OnUIPauseGame() {
        m_goPausePanel.SetActive(true);
        m_goPausePanel.GetComponent<Animator>().Play("PanelOpenAnim");
    }

    public void OnUIResumeGame() {
        // Only plays the close animation; the panel stays active until another OnUI method
        // deactivates it.
        m_goPausePanel.GetComponent<Animator>().Play("PanelCloseAnim");

    }

    public void OnUIContinueGame()
    {
        m_goInGamePanel.SetActive(true);
        m_goInGamePanel.GetComponent<Animator>().Play("PanelOpenAnim");
        // The game-over panel is closed by animation only, while the in-game panel is reactivated.
        m_goGameOverPanel.GetComponent<Animator>().Play("PanelCloseAnim");

        UpdateBulletListUI();
    }

    public void OpenRatePopup() {
        StartCoroutine(WaitOpenRatePopup());
    }

    IEnumerator WaitOpenRatePopup() {
        // Waits 0.7 seconds before opening the rate popup, whose button calls RateBttOnClick.
        yield return new WaitForSeconds(.7f);
        m_panelPopup.SetContent(GameDefine.RATE_POPUP_TITLE, GameDefine.RATE_POPUP_CONTENT, true, RateBttOnClick);
        m_panelPopup.OpenPopUp();
    }

    public void UpdateScoreUI() {
        StartCoroutine(RunUpdateScore());
    }

    IEnumerator RunUpdateScore() {
        // Adds 1 every 0.05 seconds until Score reaches NewScore. For example, going from 10 to 13
        // takes three steps, about 0.15 seconds. If NewScore is not above Score, nothing changes.
        while(PlayerProfile.Instance.Score < PlayerProfile.Instance.NewScore) {
            PlayerProfile.Instance.Score++;
            m_txtScoreIngame.text = "Score " + PlayerProfile.Instance.Score;
            yield return new WaitForSeconds(.05f);
        }
    }
    public void UpdateCoinUI() {
        StartCoroutine(RunUpdateCoin());
    }
    IEnumerator RunUpdateCoin() {
        // Same count-up as the score, moving Coin toward NewCoin.
        while (PlayerProfile.Instance.Coin < PlayerProfile.Instance.NewCoin) {
            Debug.Log("Coin addding: "+ PlayerProfile.Instance.Coin);
            PlayerProfile.Instance.Coin++;
            m_txtCoinIngame.text = "" + PlayerProfile.Instance.Coin;
            yield return new WaitForSeconds(.05f);
        }
    }

    public void UpdateBulletListUI() {
        for (int i = 0; i < m_spBulletList.Count; i++) {
            // With five icons and NumBullet 3, icons 0 to 2 show the full sprite and icons 3 and 4
            // the gray one.
            if (i < PlayerProfile.Instance.NumBullet)
            {
                m_spBulletList[i].sprite = m_bulletIcon;
            }
            else {
                m_spBulletList[i].sprite = m_bulletIconGray;
            }
        }
        // Layer -1 with time 0 restarts the animation from its beginning on each call.
        m_goBulletContent.GetComponent<Animator>().Play("BulletsSlackAnim",-1,0);
    }

    /// <summary>
    /// SkinIdEquipped must be a valid index into m_spWeaponSkins; the coin text is refreshed here
    /// as well, so a purchase shows the new total.
    /// </summary>
    public void UpdateWeaponEquipped()
    { m_imgWeaponEquipped.sprite = m_spWeaponSkins[PlayerProfile.Instance.SkinIdEquipped];
        m_txtTotalCoin.text = "" + PlayerProfile.Instance.TotalCoin;
    }

    public Sprite GetSpWeaponEquipped()
    {
        return m_spWeaponSkins[PlayerProfile.Instance.SkinIdEquipped];
    }

    public void ShowDialog(string content) {
        m_dialogPopup.SetActive(true);
        // The dialog's first child must carry the Text that receives the message.
        m_dialogPopup.transform.GetChild(0).GetComponent<Text>().text = content;
        m_dialogPopup.GetComponent<Animator>().Play("DialogAnim",-1,0);
    }

    public void AddAudioSrcToPlay(AudioClip clip =  null) {
        // A null clip falls back to the button click sound.
        if(clip == null) clip = m_clipBttClick;
        // Each sound gets its own temporary GameObject, so several sounds can overlap. The object
        // is destroyed after 1.5 seconds, which stops any longer clip at that point.
        var obj = new GameObject();
        var src = obj.AddComponent<AudioSource>();
        src.clip = clip;
        src.Play();
        Destroy(obj, 1.5f);
    }
    #region Button Methods
    public void PlayBttOnClick() {
        GameController.Instance.OnGameStart();
        AddAudioSrcToPlay(m_clipBttClick);
    }

    public void HomeBttOnClick() {
        GameController.Instance.OnGameEnter();
        AddAudioSrcToPlay(m_clipBttClick);
    }

    public void PauseBttOnClick() {
        GameController.Instance.OnGamePause();
        AddAudioSrcToPlay(m_clipBttClick);
    }

    public void ResumettOnClick() {
        GameController.Instance.OnGameResume();
        AddAudioSrcToPlay(m_clipBttClick);
    }

   public void RateBttOnClick() {
        AddAudioSrcToPlay(m_clipBttClick);
        Application.OpenURL(LSValueConfigs.LSGameInfo.m_storeLink);
    }

    public void SelectGunBttOnClick() {
        Debug.Log("Btt Open Weapon OnClick");
        m_weaponSkin.OpenWeaponSkin();
        AddAudioSrcToPlay(m_clipBttClick);
        m_isNewGun = false;
        m_newGunNotification.SetActive(m_isNewGun);
    }

    public void ShopBttOnClick() {
        m_shop.OpenShop();
        AddAudioSrcToPlay();
    }

    public void ShareBttOnClick() {
        AddAudioSrcToPlay(m_clipBttClick);
        // Without a network connection, a dialog is shown and the share call is skipped.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            ShowDialog("No internet connection!");
            return;
        }
            
        
        // The result callback is assigned before CallShare is invoked.
        LannoZo.s_lsFacebook.OnShared = isShared => LSDebug.Log("LS Game Core", "Share result: " + isShared);
        LannoZo.s_lsFacebook.CallShare();
    }

    public void WatchVideoAdsBttOnClick(int id) {
        AddAudioSrcToPlay(m_clipBttClick);
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            ShowDialog("No internet connection!");
            return;
        }

        // Stored before the video is shown so CallbackAdsVideo can choose the reward for this
        // request.
        WatchVideoID = id;

        LSDebug.Log("LS Game Core", "Call Show Video Ads");
        Singleton<LannoZo>.Instance.ShowAdsVideo();
        Singleton<LannoZo>.Instance.AddCallBackVideoRewarded(CallbackAdsVideo);
    }

	/// <summary>
	/// The reward is truncated to int, so 25.9 adds 25 coins, and TotalCoin's setter saves the new
	/// total. The popup quotes the configured m_videoReward rather than the received amount. ID 1
	/// continues the game and any other ID adds five bullets.
	/// </summary>
	public void CallbackAdsVideo(string type, double reward)
	{
		LSDebug.Log("LS Game Core", "Video Call back called");
		if (WatchVideoID == 0)
		{
			PlayerProfile.Instance.TotalCoin += (int)reward;
			m_txtTotalCoin.text = "" + PlayerProfile.Instance.TotalCoin;
			m_panelPopup.SetContent("You Have Rewards", "Congratulations! You got " + LSValueConfigs.LSAdsConfig.m_videoReward + " Coin", false, null);
			m_panelPopup.OpenPopUp();
		}
		else if (WatchVideoID == 1)
		{
			GameController.Instance.OnGameContinue();
		}
		else
		{
            GameController.Instance.AddNumBullet(5);
		}
	}

    public void BuyRevice() {
        // A balance equal to AMOUNT_REVICE is enough and leaves 0. The deduction is saved through
        // TotalCoin's setter before the game continues.
        if (PlayerProfile.Instance.TotalCoin >= GameDefine.AMOUNT_REVICE)
        {
            PlayerProfile.Instance.TotalCoin -= GameDefine.AMOUNT_REVICE;
            AddAudioSrcToPlay(m_clipContinueGame);
            GameController.Instance.OnGameContinue();
        }
        else {
            AddAudioSrcToPlay(m_clipDismiss);
            Instance.ShowDialog("You are not enough coin!");
        }
    }

    #endregion
}
