/*
 * Starts remote config and Facebook at start; once remote config reports it is ready, builds the
 * ads wrapper from the fetched ad IDs and loads the share settings into Facebook. The static
 * instances are shared by all callers.
 */
using UnityEngine;
using System;

public class LannoZo : Singleton<LannoZo>
{
    public static LSRemoteConfigs   s_lsRemoteConfigs;
    public static LSGGAds           s_lsGGAds;
    public static LSFacebook        s_lsFacebook;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// s_lsFacebook is created here, before ConfigInitReady can use it in InitializeValue.
    /// </summary>
    private void Initialize()
    {
        s_lsRemoteConfigs = new LSRemoteConfigs();
        s_lsRemoteConfigs.InitializeFirebase();
        s_lsRemoteConfigs.ConfigReady = ConfigInitReady;
        
        s_lsFacebook = new LSFacebook();
        s_lsFacebook.InitializeFB();
    }

    /// <summary>
    /// s_lsGGAds stays null until this runs, so the ad methods below throw a NullReferenceException
    /// if they are called earlier.
    /// </summary>
    public void ConfigInitReady()
    {
        s_lsGGAds = new LSGGAds();
        s_lsGGAds.InitializeID(LSValueConfigs.LSAdsConfig.m_appID, LSValueConfigs.LSAdsConfig.m_bannerUnit, LSValueConfigs.LSAdsConfig.m_interstitialUnit, LSValueConfigs.LSAdsConfig.m_videoUnit);
        s_lsFacebook.InitializeValue();
    }

    /// <summary>
    /// Ads start only when a caller invokes this after ConfigInitReady has run.
    /// </summary>
    public void InitFromOnStart()
    {
        s_lsGGAds.InitializeGGAds();
    }

    public void ShowConfigTest()
    {
        LSDebug.Log("LS Log==", " Show config test");
        s_lsRemoteConfigs.DisplayData();
    }

    public void ShowAdsBanner()
    {
        s_lsGGAds.RequestBanner();
    }

    public void HideAdsBanner()
    {
        s_lsGGAds.HideBanner();
    }

    public void ShowAdsInterstitial()
    {
        s_lsGGAds.ShowInterstitialAd();
    }

    public void ShowAdsVideo()
    {
        s_lsGGAds.ShowRewardBasedVideo();
    }

    /// <summary>
    /// Assigning replaces any earlier callback instead of adding another one.
    /// </summary>
    public void AddCallBackVideoRewarded(Action<string, double> func)
    {
        s_lsGGAds.OnVideoRewarded = func;
    }

    public void AddCallBackVideoLoadState(Action<bool> func)
    {
        s_lsGGAds.OnVideoLoadState = func;
    }

}
