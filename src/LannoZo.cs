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
    public static LSGGAds           s_lSGGAds;
    public static LSFacebook        s_lSFacebook;

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// s_lSFacebook is created here, before ConfigInitReady can use it in InitializeValue.
    /// </summary>
    private void Initialize()
    {
        s_lsRemoteConfigs = new LSRemoteConfigs();
        s_lsRemoteConfigs.InitializeFirebase();
        s_lsRemoteConfigs.ConfigReady = ConfigInitReady;
        
        s_lSFacebook = new LSFacebook();
        s_lSFacebook.InitializeFB();
    }

    /// <summary>
    /// s_lSGGAds stays null until this runs, so the ad methods below throw a NullReferenceException
    /// if they are called earlier.
    /// </summary>
    public void ConfigInitReady()
    {
        s_lSGGAds = new LSGGAds();
        s_lSGGAds.InitializeID(LSValueConfigs.LSAdsConfig.m_appID, LSValueConfigs.LSAdsConfig.m_bannerUnit, LSValueConfigs.LSAdsConfig.m_interstitialUnit, LSValueConfigs.LSAdsConfig.m_videoUnit);
        s_lSFacebook.InitializeValue();
    }

    /// <summary>
    /// Ads start only when a caller invokes this after ConfigInitReady has run.
    /// </summary>
    public void InitFromOnStart()
    {
        s_lSGGAds.InitializeGGAds();
    }

    public void ShowConfigTest()
    {
        LSDebug.Log("LS Log==", " Show config test");
        s_lsRemoteConfigs.DisplayData();
    }

    public void ShowAdsBanner()
    {
        s_lSGGAds.RequestBanner();
    }

    public void HideAdsBanner()
    {
        s_lSGGAds.HideBanner();
    }

    public void ShowAdsInterstitial()
    {
        s_lSGGAds.ShowInterstitialAd();
    }

    public void ShowAdsVideo()
    {
        s_lSGGAds.ShowRewardBaseVideo();
    }

    /// <summary>
    /// Assigning replaces any earlier callback instead of adding another one.
    /// </summary>
    public void AddCallBackVideoRewaded(Action<string, double> func)
    {
        s_lSGGAds.OnVideoRewarded = func;
    }

    public void AddCallBackVideoLoadState(Action<bool> func)
    {
        s_lSGGAds.OnVideoLoadState = func;
    }

}
