/*
 * Sends leaderboard scores and achievement progress through Unity's Social API. ReportScore and
 * ReportProgress both replace a missing callback with the one from GetTemplateCallBack, so Social
 * always receives a callback that logs success or failure.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AchievementManager
{
    private const string LEADER_BOARD_ID = "jp.tortelio.catsus.cp";
    public static void Init()
    {
    }
    /// <summary>
    /// ランキングを開く
    /// </summary>
    public static void ShowRanking()
    {
    }

    // ここから下は使ってないけど念のため残しておきます！

    /// <summary>
    /// ソーシャルアカウントで認証して受け取る
    /// </summary>
    /// <param name="callBack"></param>
    private static void Auth(System.Action<bool> callBack = null)
    {
    }
    static System.Action<bool> authCallBack;
    /// <summary>
    /// スコアを送信
    /// </summary>
    /// <param name="leaderboardID"></param>
    /// <param name="score"></param>
    private static void ReportScore(string leaderboardID, long score, System.Action<bool> callBack = null)
    {
        // Substituting the template keeps Social.ReportScore from getting a null callback. A
        // callback supplied by the caller replaces the logging entirely rather than adding to it.
        if (callBack == null) callBack = GetTemplateCallBack(); // null の時はテンプレのコールバック関数を使用

        Social.ReportScore(score, leaderboardID, callBack);
    }
    /// <summary>
    /// 実績解除を報告
    /// </summary>
    /// <param name="achievementKey"></param>
    /// <param name="percentF"></param>
    /// <param name="callBack"></param>
    private static void ReportProgress(string achievementKey, float percentF, System.Action<bool> callBack = null)
    {
        if (callBack == null) callBack = GetTemplateCallBack(); // null の時はテンプレのコールバック関数を使用

        Social.ReportProgress(achievementKey, percentF, callBack);
    }
    public static void SendProgresses(List<string> keys, float percentF)
    {
    }
    public static void SendScore(long score)
    {
    }
    #region template
    /// <summary>
    /// Builds a new lambda on each call. It only logs whether the Social request succeeded and
    /// changes no state.
    /// </summary>
    static System.Action<bool> GetTemplateCallBack()
    {
        return (success) =>
        {
            if (success)
                Debug.Log("GameCenterManager 通信成功");
            else
                Debug.Log("GameCenterManager 通信失敗");
        };
    }
    #endregion
}
