/*
 * Shows Google Mobile Ads banner, interstitial and rewarded video ads, each gated by its enable
 * flag in LSValueConfigs.LSAdsConfig. Call InitializeID first to store the app and unit ids, then
 * InitializeGGAds, which starts the SDK, wires the rewarded video handlers and requests the first
 * video and interstitial. Every request and show method returns early when its flag is false, and
 * an unassigned AdsConfig has all flags false, so the remote config must be loaded before these
 * calls do anything. Video results reach the game through OnVideoLoadState and OnVideoRewarded,
 * and closing a video requests the next one.
 */
using UnityEngine;

using GoogleMobileAds.Api;

public class LSGGAds : MonoBehaviour {

    /// <summary>
    /// Replaced by a new view on every RequestBanner, which destroys the old one; CleanBanner and
    /// HideBanner act on the view created last, so they need a prior RequestBanner that got past
    /// the banner flag.
    /// </summary>
    private BannerView bannerView;
    private InterstitialAd interstitial;
    /// <summary>
    /// Holds the SDK's shared RewardBasedVideoAd.Instance and is set only in
    /// InitializeRewardedVideo, which RequestRewardBasedVideo and ShowRewardBasedVideo rely on
    /// having run.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Called with the reward type and amount from the SDK event; it is invoked without a null
    /// check, so a handler must be attached before any video can pay out.
    /// </summary>
    public System.Action<string, double> OnVideoRewarded;
    /// <summary>
    /// Receives true when a video finishes loading and false when loading fails; InitializeGGAds
    /// requests a video at once, so attach this before calling it.
    /// </summary>
    public System.Action<bool> OnVideoLoadState;

    /// <summary>
    /// Set only by InitializeID; a format whose id was left out keeps an empty unit id.
    /// </summary>
    private string appId;
    private string adBannerUnitId;
    private string adInterstitialUnitId;
    private string adRewardedVideoUnitId;

    /// <summary>
    /// Only stores and logs the ids; it must run before InitializeGGAds because
    /// MobileAds.Initialize reads appId.
    /// </summary>
    public void InitializeID(string appId, string adBannerId = "", string adInterstitialId ="", string adRewardedVideoId = "") {
        this.appId = appId;
        this.adBannerUnitId = adBannerId;
        this.adInterstitialUnitId = adInterstitialId;
        this.adRewardedVideoUnitId = adRewardedVideoId;
        
        LSDebug.Log("LS ADS", string.Format("AppID: {0}", appId));
        LSDebug.Log("LS ADS", string.Format("adBannerUnitId: {0}", adBannerUnitId));
        LSDebug.Log("LS ADS", string.Format("adInterstitialId: {0}", adInterstitialId));
        LSDebug.Log("LS ADS", string.Format("adRewardedVideoId: {0}", adRewardedVideoId));
    }
    /// <summary>
    /// The banner is not requested here, so the caller still has to call RequestBanner.
    /// </summary>
    public void InitializeGGAds () {

        LSDebug.Log("LS ADS", "Initialize the Google Mobile Ads SDK.");
        MobileAds.Initialize(appId);

        LSDebug.Log("LS ADS", "Init GG Ads by App ID");

        // Handlers are attached before the first load request so the loaded or failed result of
        // that request reaches OnVideoLoadState.
        InitializeRewardedVideo();
        LSDebug.Log("LS ADS", "Init GG Ads Reward Videos");
        //Load when init.
        RequestRewardBasedVideo();
        RequestInterstitial();

    }
    #region AD Banner

    /// <summary>
    /// Each call destroys the previous banner, builds a new bottom smart banner and starts loading
    /// it; the attached handlers only log, so a failed banner is not retried.
    /// </summary>
    public void RequestBanner() {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableBanner) {
            return;
        }

        if (this.bannerView != null) {
            this.bannerView.Destroy();
        }
        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(adBannerUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
			this.bannerView.OnAdLoaded += this.HandleOnAdLoadedBanner;
        // Called when an ad request failed to load.
			this.bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoadBanner;
        // Called when an ad is clicked.
			this.bannerView.OnAdOpening += this.HandleOnAdOpenedBanner;
        // Called when the user returned from the app after an ad click.
			this.bannerView.OnAdClosed += this.HandleOnAdClosedBanner;
        // Called when the ad click caused the user to leave the application.
			this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplicationBanner;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        this.bannerView.LoadAd(request);
    }

    #region Banner callback handlers

    /// <summary>
    /// Banner handlers only log and change no state.
    /// </summary>
    private void HandleOnAdLoadedBanner (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdLoaded event received");
    }

    private void HandleOnAdFailedToLoadBanner (object sender, AdFailedToLoadEventArgs args) {
        LSDebug.Log("LS ADS", "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleOnAdOpenedBanner (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdOpened event received");
    }

    private void HandleOnAdClosedBanner (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdClosed event received");
    }

    private void HandleOnAdLeavingApplicationBanner (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdLeavingApplication event received");
    }

    #endregion

    /// <summary>
    /// Destroys the banner held in bannerView, the one made by the latest RequestBanner.
    /// </summary>
    public void CleanBanner()
    {
        this.bannerView.Destroy();
    }
    /// <summary>
    /// Unlike CleanBanner this leaves the view allocated.
    /// </summary>
    public void HideBanner()
    {
        this.bannerView.Hide();
    }
    #endregion

    #region AD Interstitial ADS

    /// <summary>
    /// Destroys the previous interstitial, creates a fresh one and starts loading it; the closed
    /// handler calls it again, so another one is ready after an ad is shown.
    /// </summary>
    public void RequestInterstitial () {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableInterstitial)
        {
            return;
        }

        if (this.interstitial != null) {
            this.interstitial.Destroy();
        }
        // Create an interstitial.
        this.interstitial = new InterstitialAd(adInterstitialUnitId);

        // Called when an ad request has successfully loaded.
			this.interstitial.OnAdLoaded += this.HandleOnAdLoadedInterstitialAd;
        // Called when an ad request failed to load.
			this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoadInterstitialAd;
        // Called when an ad is shown.
			this.interstitial.OnAdOpening += this.HandleOnAdOpenedInterstitialAd;
        // Called when the ad is closed.
			this.interstitial.OnAdClosed += this.HandleOnAdClosedInterstitialAd;
        // Called when the ad click caused the user to leave the application.
			this.interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplicationInterstitialAd;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
    }

    /// <summary>
    /// Shows only when the flag is on and the current ad has finished loading; otherwise the call
    /// does nothing and no show is queued.
    /// </summary>
    public void ShowInterstitialAd() {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableInterstitial)
        {
            return;
        }

        if (this.interstitial.IsLoaded()) {
            this.interstitial.Show();
        }
    }

    #region Interstitial callback handlers

    /// <summary>
    /// Interstitial handlers only log.
    /// </summary>
    private void HandleOnAdLoadedInterstitialAd (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdLoaded event received");
    }

    private void HandleOnAdFailedToLoadInterstitialAd (object sender, AdFailedToLoadEventArgs args) {
        LSDebug.Log("LS ADS", "HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    private void HandleOnAdOpenedInterstitialAd (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdOpened event received");
    }

    /// <summary>
    /// Closing requests the next interstitial, as the rewarded video close handler does.
    /// </summary>
    private void HandleOnAdClosedInterstitialAd (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdClosed event received");
        RequestInterstitial();
    }

    private void HandleOnAdLeavingApplicationInterstitialAd (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleAdLeavingApplication event received");
    }

    /// <summary>
    /// Destroys the interstitial created by the latest RequestInterstitial.
    /// </summary>
    public void CleanInterstitialAd()
    {
        this.interstitial.Destroy();
    }
    #endregion

    #endregion

    #region Video ADS
    /// <summary>
    /// Each call adds another set of subscriptions to the shared instance, so calling it twice
    /// makes every handler run twice per event; call it once.
    /// </summary>
    public void InitializeRewardedVideo () {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableVideo)
        {
            return;
        }

        LSDebug.Log("LS ADS", "InitializeRewardedVideo");
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;
        // Called when an ad request has successfully loaded.
			this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
			this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
			this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
			this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
			this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        // Called when the ad is closed.
			this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
			this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// Needs InitializeRewardedVideo to have run with the same flag on, since rewardBasedVideo is
    /// assigned only there.
    /// </summary>
    public void RequestRewardBasedVideo ()
    {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableVideo)
        {
            return;
        }

        LSDebug.Log("LS ADS", "RequestRewardBasedVideo");
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        this.rewardBasedVideo.LoadAd(request, adRewardedVideoUnitId);
    }

    #region RewardBasedVideo callback handlers

    /// <summary>
    /// Lets the game enable its video option once a video is ready.
    /// </summary>
    private void HandleRewardBasedVideoLoaded (object sender, System.EventArgs args) {
        this.OnVideoLoadState.Invoke(true);
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoLoaded event received");
    }

    /// <summary>
    /// No retry happens here; the next load starts only when a video is closed or
    /// RequestRewardBasedVideo is called again.
    /// </summary>
    private void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
        this.OnVideoLoadState.Invoke(false);
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
    }

    private void HandleRewardBasedVideoOpened (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoOpened event received");
    }

    private void HandleRewardBasedVideoStarted (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoStarted event received");
    }

    /// <summary>
    /// Requesting again after close keeps a video ready for the next show; the flag is rechecked
    /// inside RequestRewardBasedVideo.
    /// </summary>
    private void HandleRewardBasedVideoClosed (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoClosed event received");
        RequestRewardBasedVideo();
    }

    /// <summary>
    /// Type and amount come from the SDK reward event and are forwarded unchanged; the configured
    /// m_videoReward is not used here.
    /// </summary>
    private void HandleRewardBasedVideoRewarded (object sender, Reward args) {
        string type = args.Type;
        double amount = args.Amount;
        OnVideoRewarded.Invoke(type, amount);
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }

    private void HandleRewardBasedVideoLeftApplication (object sender, System.EventArgs args) {
        LSDebug.Log("LS ADS", "HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Shows only a loaded video; if none is loaded the call does nothing, and OnVideoLoadState
    /// tells the game when one is ready.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (!LSValueConfigs.LSAdsConfig.m_isEnableVideo)
        {
            return;
        }
        if (this.rewardBasedVideo.IsLoaded()) {
            this.rewardBasedVideo.Show();
        }
    }
    #endregion

    #endregion

   
   
}
