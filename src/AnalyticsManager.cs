/*
 * Reports gameplay, skin, purchase, ad and share events to Firebase Analytics, and screen views to
 * Google Analytics. Skin events send both the numeric id and the system name looked up through
 * CharacterManager. The id must therefore be a valid row of that table, or the lookup throws
 * before anything is logged.
 */
using UnityEngine;
using Firebase.Analytics;

public static class AnalyticsManager
{
    /// <summary>
    /// シンプルなイベント
    /// </summary>
    /// <param name="actionName">
    /// 短くして！
    /// </param>
    public static void LogEvent(string actionName)
    {
        // Logs the event with no parameters, under the name exactly as given.
        FirebaseAnalytics.LogEvent(actionName);
    }

    /// <summary>
    /// いろいろなスキンを開放したことを記録する
    /// </summary>
    /// <param name="skinId"></param>
    public static void LogUnlockSkin(int skinId)
    {
        // Uses Firebase's standard item id and item name keys, so the skin is reported like an
        // item. The same pairing repeats in the player, companion and game start events.
        FirebaseAnalytics.LogEvent("unlock_skin",
            new Parameter(FirebaseAnalytics.ParameterItemId, skinId),
            new Parameter(FirebaseAnalytics.ParameterItemName, CharacterManager.GetCharaSystemName(skinId))
        );
    }

    /// <summary>
    /// プレイヤーのスキンを選択したことを記録する
    /// </summary>
    /// <param name="skinId"></param>
    public static void LogSelectPlayerSkin(int skinId)
    {
        FirebaseAnalytics.LogEvent("player_skin",
            new Parameter(FirebaseAnalytics.ParameterItemId, skinId),
            new Parameter(FirebaseAnalytics.ParameterItemName, CharacterManager.GetCharaSystemName(skinId))
        );
    }

    /// <summary>
    /// コンパニオンのキャラを選択したことを記録する
    /// </summary>
    /// <param name="skinId"></param>
    public static void LogSelectCompanionSkin(int skinId)
    {
        FirebaseAnalytics.LogEvent("companion_skin",
            new Parameter(FirebaseAnalytics.ParameterItemId, skinId),
            new Parameter(FirebaseAnalytics.ParameterItemName, CharacterManager.GetCharaSystemName(skinId))
        );
    }

    /// <summary>
    /// 課金を試みたことをを記録する
    /// </summary>
    /// <param name="itemId"></param>
    public static void LogBuyingItem(string itemId)
    {
        // Records only the product id at the moment a purchase is attempted, not its outcome.
        FirebaseAnalytics.LogEvent("connect_iap",
            new Parameter(FirebaseAnalytics.ParameterItemId, itemId)
        );
    }

    /// <summary>
    /// 動画広告が表示されたことを記録する
    /// </summary>
    public static void LogCalledInterstitialMovie()
    {
        FirebaseAnalytics.LogEvent("called_interstitial_ads");
    }

    /// <summary>
    /// リワード動画広告が表示されたことを記録する
    /// </summary>
    public static void LogCalledRewardMovie(string rewardType)
    {
        // The reward type arrives from AdManager as the enum name, e.g. CpSpecialOffer. Because
        // the same string is used by the watched event, called and watched counts can be compared
        // per type.
        FirebaseAnalytics.LogEvent("called_reward_ads", "reward_type", rewardType);
    }

    /// <summary>
    /// リワード動画広告の再生が終わったことを記録する
    /// </summary>
    public static void LogWatchedRewardMovie(string rewardType)
    {
        FirebaseAnalytics.LogEvent("watched_reward_ads", "reward_type", rewardType);
    }

    /// <summary>
    /// ゲームが始まったことと、そのレベル・コンパニオンのスキンidを記録する
    /// </summary>
    /// <param name="skinId">スキンid</param>
    /// <param name="lv">レベル</param>
    public static void LogGameStart(int skinId, int lv)
    {
        // The level goes under a custom lv key, alongside the standard item keys for the companion
        // skin.
        FirebaseAnalytics.LogEvent("game_start",
            new Parameter("lv", lv),
            new Parameter(FirebaseAnalytics.ParameterItemId, skinId),
            new Parameter(FirebaseAnalytics.ParameterItemName, CharacterManager.GetCharaSystemName(skinId))
        );
    }

    /// <summary>
    /// ゲームが終了したことと、その結果を記録する
    /// </summary>
    /// <param name="lv">レベル</param>
    /// <param name="WasGoal">ゴールしたか（敵に捕まってないか）</param>
    /// <param name="wasContinue">コンティニューしたか（一度敵に顔合わせしたか）</param>
    /// <param name="score">getした猫の数</param>
    public static void LogGameResult(int lv, bool WasGoal, bool wasContinue, int score)
    {
        // The booleans are sent as their ToString text, True or False, while lv and score stay
        // numeric.
        FirebaseAnalytics.LogEvent("game_result",
            new Parameter("lv", lv),
            new Parameter("was_goal", WasGoal.ToString()),
            new Parameter("was_continue", wasContinue.ToString()),
            new Parameter("score", score)
        );
    }

    /// <summary>
    /// シェア画面から実際に共有ボタンを押した
    /// </summary>
    /// <param name="Scene"></param>
    public static void LogShare(string Scene)
    {
        // Scene is sent as a single string parameter naming where the share happened.
        FirebaseAnalytics.LogEvent("on_share_btn","scene", Scene);
    }

    public static void LogScreen(string screenName)
    {
        // Screen views go through the Google Analytics singleton instead of Firebase.
        GoogleAnalyticsV4.getInstance().LogScreen(screenName);
    }
}
