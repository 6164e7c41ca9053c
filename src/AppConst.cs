/*
 * Holds static read-only strings shared across the game: resource file names, keys for stored
 * values, ad placement and unit identifiers for two ad services plus one more network, and store
 * page links. All members are static, so callers read them through the class name and need no
 * component instance.
 */
using UnityEngine;

public class AppConst : MonoBehaviour
{
    /// <summary>
    /// Names of the global game data file and the level data file.
    /// </summary>
    public static readonly string GameGlobalFile = "GameGlobal";
    public static readonly string LevelFile = "Levels";
    //值的key
    public static readonly string KeyStarCoin = "StarCoins";
    /// <summary>
    /// Changing the text of a key means values already saved under the old text are no longer found
    /// through it.
    /// </summary>
    public static readonly string KeyShake = "Shake";
    public static readonly string KeySoundBGM = "SoundBGM";
    public static readonly string KeySoundEffect = "SoundEffect";
    public static readonly string KeyLanguage = "Language";
    public static readonly string KeyRate = "Rate";
    public static readonly string KeyWatchADCount = "WatchADCount";
    public static readonly string KeyRemoveAD = "RemoveAD";

    //广告id
    public static readonly string UnityRewardPlaceId = "rewardedVideo";
    /// <summary>
    /// Placement names for rewarded and interstitial videos in Unity Ads.
    /// </summary>
    public static readonly string UnityInterPlaceId = "video";

    /// <summary>
    /// Store pages opened for rating this game and for listing more games.
    /// </summary>
    public static readonly string LikeUrl = "https://play.google.com/store/apps/details?id=com.talletra.startour";
    public static readonly string MoreGameUrl = "https://play.google.com/store/apps/developer?id=TalleTra";

    //unity广告
    public static readonly string UnityAdId = "YOUR_UNITY_ADS_GAME_ID";

    //AdMob
    public static readonly string AdMobID = "YOUR_ADMOB_APP_ID";
    /// <summary>
    /// Unit ids for AdMob banners, interstitials and rewarded ads.
    /// </summary>
    public static readonly string AdMobBannerDownID = "YOUR_ADMOB_BANNER_DOWN_ID";
    public static readonly string AdMobBannerMedID = "YOUR_ADMOB_BANNER_MED_ID";
    public static readonly string AdMobInterID = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static readonly string AdMobRewardID = "YOUR_ADMOB_REWARD_ID";

    /// <summary>
    /// App id, app name and ad unit ids for another ad network, grouped the same way as the AdMob
    /// values.
    /// </summary>
    public static readonly string ByteDanceAppID = "YOUR_BYTEDANCE_APP_ID";
    public static readonly string ByteDanceAppName = "星之旅途_android";
    public static readonly string ByteDanceDownID = "YOUR_BYTEDANCE_DOWN_ID";
    public static readonly string ByteDanceMedID = "YOUR_BYTEDANCE_MED_ID";
    public static readonly string ByteDanceInterID = "YOUR_BYTEDANCE_INTER_ID";
    public static readonly string ByteDanceRewardVideoID = "YOUR_BYTEDANCE_REWARD_VIDEO_ID";
}
