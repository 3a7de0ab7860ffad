/*
 * Runs interstitial and rewarded video ads, and grants rewards once a video has ended and the app
 * resumes. Initialize hooks the ad utilities' close and finish events to EndMovie or
 * EndRewardMovie, and both of these set isEndMovie. ShowReward and ShowInterstitial record the
 * pending RewardType and stop the BGM. On resume, OnApplicationPause sees the flag, adds cat
 * points for offer rewards, invokes the stored callback and restores BGM through
 * AudioManager.CheckBgm.
 */
using System;
using UnityEngine;

/// <summary>
/// 広告を表示するマネージャー
/// </summary>
public class AdManager : SingletonMonoBehaviour<AdManager>
{
    public enum RewardType
    {
        Continue,
        CpSpecialOffer,
        CpNormalOffer,
        None,
    }

    /// <summary>
    /// Set by ShowReward, or reset to None by ShowInterstitial. OnApplicationPause uses it to pick
    /// the payout and to decide whether to invoke callback.
    /// </summary>
    public RewardType rewardType;
    Action callback;

    bool isInitialize;//一回だけ初期化するためのフラグ

    bool isEndMovie;//動画が再生し終わり閉じる直前に格納する

    private void Start()
    {
        Initialize();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // Initialization waits for consent. DataManager.CheckIsoCurrencyCode calls this again
        // after accepting, and isInitialize stops a later call from subscribing the handlers
        // twice.
        if (!DataManager.IsGdpr || Instance.isInitialize) return;//規約に同意してない、もしくは既に初期化済み

        Instance.isInitialize = true;
        // With NoAds bought, the interstitial utility is neither initialized nor subscribed, but
        // rewarded ads are still set up below.
        if (!DataManager.IsNoAds)
        {//広告削除してなかったら
            AdfurikunMovieInterstitialUtility.instance.initializeMovieInterstitial();
            AdfurikunMovieInterstitialUtility.instance.name = "AdfurikunMovieInterstitialUtility";

            AdfurikunMovieInterstitialUtility.instance.onCloseAd += Instance.EndMovie;
            AdfurikunMovieInterstitialUtility.instance.onFinishPlaying += Instance.EndMovie;
        }

        AdfurikunMovieRewardUtility.instance.initializeMovieReward();
        AdfurikunMovieRewardUtility.instance.name = "AdfurikunMovieRewardUtility";
        AdfurikunMovieRewardUtility.instance.onCloseAd += Instance.EndRewardMovie;
        AdfurikunMovieRewardUtility.instance.onFinishPlaying += Instance.EndRewardMovie;
    }

    /// <summary>
    /// リワード動画を再生する
    /// </summary>
    public void ShowReward(Action _callback, RewardType type)
    {
        callback = _callback;
        rewardType = type;

        AnalyticsManager.LogCalledRewardMovie(rewardType.ToString());
        AudioManager.StopBgm();
        AdfurikunMovieRewardUtility.instance.playMovieReward();
    }

    /// <summary>
    /// 動画が再生し終わった時
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        // Acts only on a resume that follows an ad-end event. A pause, or a resume with no ad just
        // ended, leaves the state untouched. Clearing isEndMovie first means one ad pays out only
        // once, even across several resumes.
        if (pause || !isEndMovie) return;       //バックグラウンドに行った時

        isEndMovie = false;

        switch (rewardType)
        {
            case RewardType.Continue: break;
            // Payouts go through AddCatsPoint, which caps the total at 999,999. Continue grants
            // nothing here and relies on the callback alone.
            case RewardType.CpSpecialOffer: DataManager.AddCatsPoint(1500); break;
            case RewardType.CpNormalOffer: DataManager.AddCatsPoint(500); break;
        }

        // Interstitials set None, so they skip the callback and the watched-reward log. Only the
        // BGM check still runs for them.
        if (rewardType != RewardType.None)
        {
            callback.Invoke();
            AnalyticsManager.LogWatchedRewardMovie(rewardType.ToString());
        }
        AudioManager.CheckBgm();
    }

    /// <summary>
    /// デリゲートメソッドでのみ受け取る用
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public void EndRewardMovie(string arg1, string arg2)
    {
        isEndMovie = true;
    }

    /// <summary>
    /// デリゲートメソッドでのみ受け取る用
    /// </summary>
    /// <param name="arg1"></param>
    /// <param name="arg2"></param>
    public void EndMovie(string arg1, string arg2)
    {
        isEndMovie = true;
    }

    /// <summary>
    /// ゲーム終了後のインタースティシャルを再生する
    /// </summary>
    public void ShowInterstitial()
    {
        rewardType = RewardType.None;

        AnalyticsManager.LogCalledInterstitialMovie();
        AdfurikunMovieInterstitialUtility.instance.playMovieInterstitial();
        AudioManager.StopBgm();
    }

    /// <summary>
    /// リワードが準備完了しているのか
    /// </summary>
    /// <returns></returns>
    public bool GetIsReadyReward()
    {
        return (AdfurikunMovieRewardUtility.instance.isPreparedMovieReward() && DataManager.IsGdpr);
    }

    /// <summary>
    /// インタースティシャルが準備完了しているのか
    /// </summary>
    /// <returns></returns>
    public bool GetIsReadyInterstitial()
    {//広告消してなくて、6面以降でランダムに広告呼び出し
        // Requires consent, no NoAds purchase, level 6 or higher, and a fresh random roll of 0.6
        // or more. That gives roughly a 40% chance on each check.
        return AdfurikunMovieInterstitialUtility.instance.isPreparedMovieInterstitial()
            && DataManager.IsGdpr && !DataManager.IsNoAds
            && DataManager.GetCurrentLv() > 5 &&UnityEngine.Random.value >= .6F;
    }

    /// <summary>
    /// 特別なオファーが準備完了しているのか
    /// </summary>
    /// <returns></returns>
    public bool GetIsReadySpecialOffer()
    {
        // The level must exceed 3. At multiples of 5 the offer is ready whenever a reward is; at
        // other levels a roll of 0.75 or more gives about a 25% chance. Example: level 10 skips
        // the roll, level 7 needs it.
        return this.GetIsReadyReward() 
            && DataManager.GetCurrentLv() > 3 
            && (DataManager.GetCurrentLv() % 5 == 0 || UnityEngine.Random.value >= .75F);
    }
}
