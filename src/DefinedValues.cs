/*
 * Value structs that hold the settings read by LSRemoteConfigs.InitializeData and stored in
 * LSValueConfigs. Assigning or returning one copies its fields, but List fields are references, so
 * every copy shares the same list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct GameInfo {
    public string m_bundleID;
    public string m_storeLink;
    public string m_version;
}
public struct FbConfig {
    public string m_appID;
    public string m_secretID;
    public string m_fanpageLink;
    public string m_shareLink;
    public string m_shareImage;
    public string m_shareCap;
    public string m_inviteID;
    /// <summary>
    /// Read through LongValue and narrowed to int.
    /// </summary>
    public int m_rewardValue;
}
public struct AdsConfig {
    public string m_appID;

    public bool m_isEnableBanner;
    public string m_bannerUnit;

    public bool m_isEnableInterstitial;
    public string m_interstitialUnit;

    public bool m_isEnableVideo;
    public string m_videoUnit;
    /// <summary>
    /// The three video numbers are filled from config but not read by the ad code shown.
    /// </summary>
    public int m_videoDayLimit;
    public int m_videoPerTime;
    public int m_videoReward;
}

public struct IGPConfig {
    public int m_igpID;
    /// <summary>
    /// Shared by all copies of the struct; adding to it through one copy shows in the others.
    /// </summary>
    public List<IGPGameInfo> m_listGame;

}
public struct IGPGameInfo {
    public string m_gameName;
    public string m_gameBanner;
    public string m_gameLink;
}

/// <summary>
/// InitializeData creates it with new, then fills both lists and the subscription fields.
/// </summary>
public struct IAPPack {

    public List<IAPConsumablePack> m_listConsumablePack;
    public List<IAPNonConsumablePack> m_listNonConsumablePack;
    public string m_idSubscription;
    public string m_nameSubscription;
}
public struct IAPConsumablePack {
    public string m_idPack;
    /// <summary>
    /// Both floats come from doubles in config, so precision can drop.
    /// </summary>
    public float m_amount;
    public float m_discount;

}
public struct IAPNonConsumablePack {
    public string m_idPack;
    public float m_amount;
}
