/*
 * Builds the dictionary that LSRemoteConfigs.SetDefaultValues hands to Firebase Remote Config as
 * fallback values for keys with no fetched value. Each value's type matches the getter used on its
 * key, so strings, ints, bools and doubles are chosen to suit StringValue, LongValue, BooleanValue
 * and DoubleValue.
 */
using System.Collections.Generic;

public static class DefaultConfig {
    /// <summary>
    /// A new dictionary is built on each call; Add throws on a repeated key, so every key may
    /// appear only once.
    /// </summary>
    public static Dictionary<string, object> GenerateDefaultConfig () {
        Dictionary<string, object> result = new Dictionary<string, object>();
        result.Add("g_bundle_id", "1");
        result.Add("android_g_store_link", "2");
        result.Add("g_version", "3");

        result.Add("fb_app_id", "4");
        result.Add("fb_secret_id", "5");
        result.Add("fb_fanpage_link", "6");
        result.Add("fb_share_link", "7");
        result.Add("fb_share_img", "8");
        result.Add("fb_share_cap", "9");
        result.Add("fb_invite_id", "0");
        result.Add("fb_reward_value", 5);
        //gg_ads
        result.Add("android_ads_app_id", "1");

        // All ad formats are off by default, so no ad is requested or shown until fetched config
        // turns them on.
        result.Add("android_ads_banner_enable", false);
        result.Add("android_ads_banner_unit", "2");

        result.Add("android_ads_interstitial_enable", false);
        result.Add("android_ads_interstitial_unit", "3");

        result.Add("android_ads_video_enable", false);
        result.Add("android_ads_video_unit", "4");

        result.Add("ads_video_day_limit", 10);
        result.Add("ads_video_per_time", 10);
        result.Add("ads_video_reward", 5);

        //igp
        result.Add("android_igp_id", 0);
        // A count of 1 pairs with the single set of _1 keys that InitializeData finds by prefix.
        result.Add("android_igp_numgame", 1);
        result.Add("android_igp_game_name_1", "5");
        result.Add("android_igp_game_banner_1", "6");
        result.Add("android_igp_game_link_1", "7");

        // Pack counts must not exceed the number of matching _N keys.
        result.Add("android_iap_consumable_num_pack", 1);
        result.Add("android_iap_consumable_id_pack_1", "consumable");
        result.Add("android_iap_consumable_amount_pack_1",1d);
        result.Add("android_iap_consumable_discount_pack_1",1d);

        result.Add("android_iap_nonconsumable_num_pack", 1);
        result.Add("android_iap_nonconsumable_id_pack_1", "nonconsumable");
        result.Add("android_iap_nonconsumable_amount_pack_1", 1d);

        result.Add("android_iap_subscription_id", "subscription");
        result.Add("android_iap_subscription_name", "subscription");

        return result;
    }
}
