/*
 * Loads game, sharing, ad, cross-promotion and purchase settings from Firebase Remote Config into
 * the static structs of LSValueConfigs. InitializeFirebase checks the Firebase dependencies, then
 * registers the DefaultConfig dictionary as fallback values and starts a fetch. FetchComplete
 * activates fetched values only on success, but on every path it reads all settings through
 * InitializeData and then raises ConfigReady, so after a failed fetch the game still gets the
 * previously active or default values. ConfigReady is raised from inside a task continuation, not
 * from a Unity frame callback.
 */
using Firebase;
using Firebase.RemoteConfig;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// You should check the firebase structure in order to mapping data with firebase key.
/// </summary>
public class LSRemoteConfigs {
    /// <summary>
    /// Becomes true only when SetDefaults completes without throwing.
    /// </summary>
    protected bool isFirebaseInitialized;
    /// <summary>
    /// Stays UnavailableOther until the dependency check finishes.
    /// </summary>
    DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

    /// <summary>
    /// Raised after InitializeData whatever the fetch outcome; it is never raised if the dependency
    /// check does not report Available.
    /// </summary>
    public Action ConfigReady;
    #region Create
    /// <summary>
    /// Defaults and fetch start only when dependencies are Available; otherwise an error is logged
    /// and LSValueConfigs keeps its unassigned values.
    /// </summary>
    public void InitializeFirebase () {
        Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available) {
                LSDebug.Log("LS config", "Initialize Firebase Success");
                SetDefaultValues();
                FetchDataAsync();
            } else {
                Debug.LogError(System.String.Format(
                  "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
            }
        });

    }
    /// <summary>
    /// Any exception is caught and only logged, leaving isFirebaseInitialized false;
    /// InitializeFirebase still goes on to fetch.
    /// </summary>
    public void SetDefaultValues () {
        try {
            FirebaseRemoteConfig.SetDefaults(DefaultConfig.GenerateDefaultConfig());
            LSDebug.Log("LS config", "RemoteConfig configured and ready!");
            isFirebaseInitialized = true;
        } catch {
            LSDebug.Log("LS config", "Try Catch when set default configs");
        }

    }

    #endregion

    #region Data Management

    /// <summary>
    /// Reads the active values for each settings group into a local struct and assigns it whole to
    /// LSValueConfigs, so readers only ever see a complete set for each group.
    /// </summary>
    public void InitializeData () {
        // Platform-specific keys always get the "android_" prefix here; unprefixed keys are
        // shared.
        string platformParam = "android_";
        // Declared without new, so C# requires every field to be assigned before the struct is
        // copied out; a field added to a struct must also be read here.
        GameInfo gameInfo;
        gameInfo.m_bundleID = FirebaseRemoteConfig.GetValue("g_bundle_id").StringValue;
        gameInfo.m_storeLink = FirebaseRemoteConfig.GetValue(platformParam + "g_store_link").StringValue;
        gameInfo.m_version = FirebaseRemoteConfig.GetValue("g_version").StringValue;
        LSValueConfigs.LSGameInfo = gameInfo;

        FbConfig fbConfig;
        fbConfig.m_appID = FirebaseRemoteConfig.GetValue("fb_app_id").StringValue;
        fbConfig.m_secretID = FirebaseRemoteConfig.GetValue("fb_secret_id").StringValue;
        fbConfig.m_fanpageLink = FirebaseRemoteConfig.GetValue("fb_fanpage_link").StringValue;
        fbConfig.m_shareLink = FirebaseRemoteConfig.GetValue("fb_share_link").StringValue;
        fbConfig.m_shareImage = FirebaseRemoteConfig.GetValue("fb_share_img").StringValue;
        fbConfig.m_shareCap = FirebaseRemoteConfig.GetValue("fb_share_cap").StringValue;
        fbConfig.m_inviteID = FirebaseRemoteConfig.GetValue("fb_invite_id").StringValue;
        // LongValue is narrowed to int, so a remote number outside the int range is truncated to
        // its low 32 bits.
        fbConfig.m_rewardValue = (int)FirebaseRemoteConfig.GetValue("fb_reward_value").LongValue;
        LSValueConfigs.LSFbConfig = fbConfig;

        AdsConfig adsConfig;
        adsConfig.m_appID = FirebaseRemoteConfig.GetValue(platformParam + "ads_app_id").StringValue;


        adsConfig.m_isEnableBanner = FirebaseRemoteConfig.GetValue(platformParam + "ads_banner_enable").BooleanValue;
        adsConfig.m_bannerUnit = FirebaseRemoteConfig.GetValue(platformParam + "ads_banner_unit").StringValue;

        adsConfig.m_isEnableInterstitial = FirebaseRemoteConfig.GetValue(platformParam + "ads_interstitial_enable").BooleanValue;
        adsConfig.m_interstitialUnit = FirebaseRemoteConfig.GetValue(platformParam + "ads_interstitial_unit").StringValue;

        adsConfig.m_isEnableVideo = FirebaseRemoteConfig.GetValue(platformParam + "ads_video_enable").BooleanValue;
        adsConfig.m_videoUnit = FirebaseRemoteConfig.GetValue(platformParam + "ads_video_unit").StringValue;

        adsConfig.m_videoDayLimit = (int)FirebaseRemoteConfig.GetValue("ads_video_day_limit").LongValue;
        adsConfig.m_videoPerTime = (int)FirebaseRemoteConfig.GetValue("ads_video_per_time").LongValue;
        adsConfig.m_videoReward = (int)FirebaseRemoteConfig.GetValue("ads_video_reward").LongValue;
        LSValueConfigs.LSAdsConfig = adsConfig;

        // Game count comes from igp_numgame, and the key for game i is the i-th entry of each
        // prefix key list, taken by position in the returned sequence and not by the number in the
        // key name.
        IGPConfig igpConfig;
        igpConfig.m_igpID = (int)FirebaseRemoteConfig.GetValue(platformParam + "igp_id").LongValue;
        igpConfig.m_listGame = new List<IGPGameInfo>();
        int igpGameCount = (int)FirebaseRemoteConfig.GetValue(platformParam + "igp_numgame").LongValue;
        var gameNameKS = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "igp_game_name");
        var gameBannerKS = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "igp_game_banner");
        var gameLinkKS = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "igp_game_link");
        // When the count is larger than the number of prefixed keys, StrOfIndex returns an empty
        // key for the missing positions.
        for (int i = 0; i < igpGameCount; ++i) {
            IGPGameInfo igpGameInfo;
            igpGameInfo.m_gameName = FirebaseRemoteConfig.GetValue(StrOfIndex(gameNameKS, i)).StringValue;
            igpGameInfo.m_gameBanner = FirebaseRemoteConfig.GetValue(StrOfIndex(gameBannerKS, i)).StringValue;
            igpGameInfo.m_gameLink = FirebaseRemoteConfig.GetValue(StrOfIndex(gameLinkKS, i)).StringValue;
            igpConfig.m_listGame.Add(igpGameInfo);
        }
        LSValueConfigs.LSIgpConfig = igpConfig;

        // new zeroes the struct so the list fields can be assigned one at a time.
        IAPPack iapInfo = new IAPPack();
        iapInfo.m_listConsumablePack = new List<IAPConsumablePack>();
        var numIAPPack = (int)FirebaseRemoteConfig.GetValue(platformParam + "iap_consumable_num_pack").LongValue;
        var idIAP_S = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "iap_consumable_id_pack");
        var amountIAP_S = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "iap_consumable_amount_pack");
        var discountIAP_S = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "iap_consumable_discount_pack");

        // Same lookup by position as the cross-promotion games; each pack reads its id, amount and
        // discount from the i-th key of the matching list.
        for (int i = 0; i < numIAPPack; ++i) {
            IAPConsumablePack info;
            info.m_idPack = FirebaseRemoteConfig.GetValue(StrOfIndex(idIAP_S, i)).StringValue;
            // Amount and discount are read as double and narrowed to float.
            info.m_amount = (float)FirebaseRemoteConfig.GetValue(StrOfIndex(amountIAP_S, i)).DoubleValue;
            info.m_discount = (float)FirebaseRemoteConfig.GetValue(StrOfIndex(discountIAP_S, i)).DoubleValue;
            LSDebug.Log("LS config",string.Format(" IAP data: id: {0}, amount: {1}, discount: {2}",info.m_idPack,info.m_amount,info.m_discount));
            iapInfo.m_listConsumablePack.Add(info);
        }

        iapInfo.m_listNonConsumablePack = new List<IAPNonConsumablePack>();
        // The same count variable is reused for the non-consumable packs.
        numIAPPack = (int)FirebaseRemoteConfig.GetValue(platformParam + "iap_nonconsumable_num_pack").LongValue;
        var idIAPnon_S = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "iap_nonconsumable_id_pack");
        var amountIAPnon_S = FirebaseRemoteConfig.GetKeysByPrefix(platformParam + "iap_nonconsumable_amount_pack");

        for (int i = 0; i < numIAPPack; ++i) {
            IAPNonConsumablePack info;
            info.m_idPack = FirebaseRemoteConfig.GetValue(StrOfIndex(idIAPnon_S, i)).StringValue;
            info.m_amount = (float)FirebaseRemoteConfig.GetValue(StrOfIndex(amountIAPnon_S, i)).DoubleValue;
            iapInfo.m_listNonConsumablePack.Add(info);
        }

        iapInfo.m_idSubscription = FirebaseRemoteConfig.GetValue(platformParam + "iap_subscription_id").StringValue;
        iapInfo.m_nameSubscription = FirebaseRemoteConfig.GetValue(platformParam + "iap_subscription_name").StringValue;

        LSValueConfigs.LSIAPPack = iapInfo;

        LSDebug.Log("LS config", "Initialize Data:");
    }

    /// <summary>
    /// Walks the whole sequence and keeps the key at position value; for {"a","b","c"}, value 1
    /// gives "b", while value 3 or -1 gives an empty string. Each call is a full scan, so the pack
    /// and game loops take count times keys steps.
    /// </summary>
    public string StrOfIndex (IEnumerable<string> source, int value) {
        int count = 0;
        string result = string.Empty;
        foreach (string key in source) {
            if (count == value) {
                result = key;
            }
            count++;
        }
        return result;
    }

    /// <summary>
    /// Logs every key and its value through LSDebug.Log.
    /// </summary>
    public void DisplayData () {
        LSDebug.Log("LS config", "Current Keys:");
        IEnumerable<string> keys = Firebase.RemoteConfig.FirebaseRemoteConfig.Keys;
        foreach (string key in keys) {
            LSDebug.Log("LS config", " " + key + " : " + Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key));
        }
    }

    /// <summary>
    /// Zero cache expiry asks for a fresh fetch on every call; throttling is reported in
    /// FetchComplete. The returned task completes after FetchComplete has run.
    /// </summary>
    public Task FetchDataAsync () {

        LSDebug.Log("LS config", "Fetching data...");
        System.Threading.Tasks.Task fetchTask =
            Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(
                TimeSpan.Zero);
        return fetchTask.ContinueWith(FetchComplete);
    }

    /// <summary>
    /// The task outcome is only logged; what matters is Info.LastFetchStatus, and only Success
    /// activates the fetched values.
    /// </summary>
    void FetchComplete (Task fetchTask) {
        if (fetchTask.IsCanceled) {
            LSDebug.Log("LS config", "Fetch canceled.");
        } else if (fetchTask.IsFaulted) {
            LSDebug.Log("LS config", "Fetch encountered an error.");
        } else if (fetchTask.IsCompleted) {
            LSDebug.Log("LS config", "Fetch completed successfully!");
        }

        var info = Firebase.RemoteConfig.FirebaseRemoteConfig.Info;
        switch (info.LastFetchStatus) {
            case Firebase.RemoteConfig.LastFetchStatus.Success:
                // Activation has to come before InitializeData, otherwise the reads below would
                // return the older active values.
                Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();
                LSDebug.Log("LS config", String.Format("Remote data loaded and ready (last fetch time {0}).",
                                   info.FetchTime));
                
                break;
            case Firebase.RemoteConfig.LastFetchStatus.Failure:
                // Only Error and Throttled are logged; any other failure reason falls through
                // silently.
                switch (info.LastFetchFailureReason) {
                    case Firebase.RemoteConfig.FetchFailureReason.Error:
                        LSDebug.Log("LS config", "Fetch failed for unknown reason");
                        break;
                    case Firebase.RemoteConfig.FetchFailureReason.Throttled:
                        LSDebug.Log("LS config", "Fetch throttled until " + info.ThrottledEndTime);
                        break;
                }
                break;
            case Firebase.RemoteConfig.LastFetchStatus.Pending:
                LSDebug.Log("LS config", "Latest Fetch call still pending.");
                break;
        }

        // Runs on every path, so a failed or pending fetch still fills LSValueConfigs and raises
        // ConfigReady.
        InitializeData();
        if (ConfigReady != null) {
            ConfigReady();
        }
    }

    #endregion



}
