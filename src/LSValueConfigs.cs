/*
 * Static holders for the settings structs that LSRemoteConfigs.InitializeData fills; until then
 * each returns its struct default, with null strings and lists and false flags.
 */
using Firebase.RemoteConfig;
using UnityEngine;

public static class LSValueConfigs {

    public static GameInfo LSGameInfo {
        get;
        set;
    }
    public static FbConfig LSFbConfig {
        get;
        set;
    }
    public static AdsConfig LSAdsConfig {
        get;
        set;
    }
    public static IGPConfig LSIgpConfig {
        get;
        set;
    }
    public static IAPPack LSIAPPack {
        get;
        set;
    }
}
