/*
 * Persists progress, cat points, settings and customization as GameData keys, and caches the
 * settings in static fields. The static constructor loads the cache. Toggles go through
 * SetSettingEnabled, which rereads the fields after writing, while BuyNoAds and AcceptGdpr set
 * their field directly. Save asks GameData to flush. AdManager and AudioManager read the cached
 * flags, and CharacterManager and AdManager read level and cp on each check.
 */
using System;
using UnityEngine;
using talbelio;

/// <summary>
/// 保存するデータを管理するマネージャー 
/// </summary>
public static class DataManager
{
    /// <summary>
    /// The member names double as storage keys through ToString, so renaming a member loses its
    /// saved value.
    /// </summary>
    public enum Setting
    {
        Bgm,
        Se,
        Vibe,
        NoAds,
        Gdpr,
        None
    }

    const string REVIEW_LV = "reviewLv";

    // インゲームの内容
    const string CLEAR_LV = "clearLv";
    const string CP = "cp";
    /// <summary>
    /// Cap enforced by AddCatsPoint.
    /// </summary>
    const int MAX_CP = 999_999;

    // 設定
    public static bool IsGdpr;
    public static bool IsNoAds;
    public static bool IsBgm;
    public static bool IsSe;
    /// <summary>
    /// Kept private so that reads go through IsVibe, which also requires device support.
    /// </summary>
    static bool isVibe;
    
    // カスタマイズ
    const string SELECTED_PLAYER_ID = "spId";
    const string SELECTED_COMPANION_ID = "scId";
    /// <summary>
    /// The character id is appended to form the key; for example, id 4 is stored under this prefix
    /// followed by 4.
    /// </summary>
    const string IS_UNLOCKED_CHARACTER_ID = "unlockedCharaId";//+要素番号

    const string FLOOR_COLOR = "floorColor";
    const string ROOM_START_COLOR = "rSColor";
    const string ROOM_END_COLOR = "eEColor";

    /// <summary>
    /// セーブファイルをリフレッシュ
    /// </summary>
    static DataManager()
    {
        // Runs before the first member access, so the static flags are loaded before any other
        // manager reads them.
        ResetSetting();
    }

    /// <summary>
    /// データを保存する
    /// </summary>
    public static void Save()
    {
        GameData.Flush();
    }
    /// <summary>
    /// レビューのダイアログを表示する時にチェックする
    /// </summary>
    /// <returns></returns>
    public static bool CheckPopReview()
    {
        bool canShow = ReviewManager.CanReviewInApp;
        if (canShow == false) return false;

        int currentLv = GetCurrentLv();
        int reviewLv = GameData.GetInt(REVIEW_LV, 0);

        // The first prompt comes at level 6 or above while no prompt is recorded. Later prompts
        // need a gap of more than 40 levels. Example: after a prompt at 6, the next comes at 47
        // (47 - 6 = 41).
        if ((currentLv >= 6 && reviewLv == 0) || currentLv - reviewLv > 40)
        {   // 6面クリアで評価
            // Storing the level before opening the review stops the same prompt from firing on the
            // next check.
            GameData.SetInt(REVIEW_LV, currentLv);
            ReviewManager.OpenReview();
            return true;
        }

        return false;
    }

    #region Ingame

    /// <summary>
    /// 現在の階層を返却
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentLv()
    {
        return GameData.GetInt(CLEAR_LV, 1);
    }
    /// <summary>
    /// 現在の階層を+1
    /// </summary>
    public static void UpCurrentLv()
    {
        // The level is read, changed and written back with no bounds check; DownCurrentLv works
        // the same way.
        int lv = GetCurrentLv() + 1;

        GameData.SetInt(CLEAR_LV, lv);
    }
    /// <summary>
    /// 現在の階層を-1
    /// </summary>
    public static void DownCurrentLv()
    {
        int lv = GetCurrentLv() - 1;

        GameData.SetInt(CLEAR_LV, lv);
    }

    /// <summary>
    /// 現在のcpを返却
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentCp()
    {
        return GameData.GetInt(CP, 0);
    }
    /// <summary>
    /// Cpを足す(超過分は切れる)
    /// </summary>
    /// <param name="catsPoint"></param>
    public static void AddCatsPoint(int catsPoint)
    {
        int cp = GetCurrentCp() + catsPoint;
        // Example: 999,000 plus 1,500 saves 999,999, and the excess is discarded.
        if (cp > MAX_CP) cp = MAX_CP;
        GameData.SetInt(CP, cp);
    }
    /// <summary>
    /// cpを使う(持っていなかった場合はfalse)
    /// </summary>
    /// <param name="catsPoint"></param>
    public static bool UseCatsPoint(int catsPoint)
    {
        int cp = GetCurrentCp();
        // When the balance is short, returns false and leaves it unchanged. Spending the exact
        // balance is allowed and leaves 0.
        if (cp < catsPoint) return false;

        cp -= catsPoint;
        GameData.SetInt(CP, cp);
        return true;
    }

    #endregion

    #region 設定

    /// <summary>
    /// バイブレーションオンかつ端末がサポート対応しているか
    /// </summary>
    public static bool IsVibe 
    {
        get { return (isVibe && SystemInfo.supportsVibration); }
    }

    /// <summary>
    /// 設定を初期化(最初と他画面から戻った時に呼ぶ)
    /// </summary>
    private static void ResetSetting()
    {
        // BGM, SE and vibration default to enabled; consent and NoAds default to false.
        IsBgm = GetIsSettingEnabled(Setting.Bgm);
        IsSe = GetIsSettingEnabled(Setting.Se);
        isVibe = GetIsSettingEnabled(Setting.Vibe);
        IsGdpr = GameData.GetBool(Setting.Gdpr.ToString(), false);
        IsNoAds = GameData.GetBool(Setting.NoAds.ToString(), false);
    }

    /// <summary>
    /// セッティングを取得する
    /// </summary>
    /// <param name="setting"></param>
    /// <returns></returns>
    private static bool GetIsSettingEnabled(Setting setting)
    {
        return GameData.GetBool(setting.ToString(), true);
    }
    /// <summary>
    /// セッティングを指定する
    /// </summary>
    /// <param name="setting"></param>
    /// <param name="isEnabled"></param>
    private static void SetSettingEnabled(Setting setting, bool isEnabled)
    {
        GameData.SetBool(setting.ToString(), isEnabled);
        // Rereading after each write keeps the static flags in step with storage.
        ResetSetting();
    }

    /// <summary>
    /// セッティングを設定
    /// </summary>
    /// <param name="setting"></param>
    public static void ToggleSettingEnabled(Setting setting)
    {
        // Flips the stored value rather than the cached field, treating an unset key as enabled.
        SetSettingEnabled(setting, !GetIsSettingEnabled(setting));
    }

    /// <summary>
    /// isoCurrencyCodeをチェックし、EUまたはUK以外だったら規約に同意済みにして広告を初期化する
    /// EUR   EUの国
    /// GBP   ＵＫ
    /// </summary>
    /// <param name="code"></param>
    public static void CheckIsoCurrencyCode(string code)
    {
        // Once consent is stored, the currency check is skipped.
        if (IsGdpr) return;

        switch (code)
        {
            case "EUR":
            // EUR and GBP leave consent unset, so ads stay uninitialized until consent is
            // accepted.
            case "GBP":

                break;
            default:
                AcceptGdpr();
                // Must follow AcceptGdpr, because Initialize returns early while IsGdpr is false.
                AdManager.Initialize();
                break;
        }
    }

    /// <summary>
    /// 広告を消す
    /// </summary>
    public static void BuyNoAds()
    {
        GameData.SetBool(Setting.NoAds.ToString(), true);
        // Updates the cached flag directly, since ResetSetting is not called on this path.
        IsNoAds = true;
    }
    /// <summary>
    /// 規約に同意する
    /// </summary>
    public static void AcceptGdpr()
    {
        GameData.SetBool(Setting.Gdpr.ToString(), true);
        IsGdpr = true;
    }

    #endregion

    #region カスタマイズデータ取得
    ///
    /// セーブケース名 String
    /// 
    /// spId selectPlayerId
    /// scId selectCompanionId
    /// unlockedCharaId+要素番号 ロックを解除したキャラのid
    /// 
    /// floorColor 床の色
    /// rSColor 部屋の開始地点の色
    /// eEColor 部屋の終わり地点の色

    /// <summary>
    /// 選択中のプレイヤーキャラのIDを取得する
    /// </summary>
    /// <returns></returns>
    public static int GetPlayerCharacterId()
    {
        return GameData.GetInt(SELECTED_PLAYER_ID, 0);
    }
    public static void SetPlayerCharacterId(int id)
    {
        GameData.SetInt(SELECTED_PLAYER_ID, id);
    }
    /// <summary>
    /// 選択中のコンパニオンキャラのIDを取得する
    /// </summary>
    /// <returns></returns>
    public static int GetCompanionCharacterId()
    {
        // The companion defaults to 1 and the player to 0, which are the two ids that
        // GetIsUnlockCharacter always reports as unlocked.
        return GameData.GetInt(SELECTED_COMPANION_ID, 1);
    }
    public static void SetCompanionCharacterId(int id)
    {
        GameData.SetInt(SELECTED_COMPANION_ID, id);
    }
    /// <summary>
    /// キャラのアンロック状態を取得する<para/>
    /// ID 0 と 1 のキャラはデフォルトで解除してあります
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool GetIsUnlockCharacter(int id)
    {
        if (id == 0 || id == 1) return true;// 0 と 1 は解除済み

        return GameData.GetBool(IS_UNLOCKED_CHARACTER_ID + id.ToString(), false);
    }
    public static void UnlockCharacter(int id)
    {
        GameData.SetBool(IS_UNLOCKED_CHARACTER_ID + id.ToString(), true);
    }

    /// <summary>
    /// 床の色を決めるID
    /// </summary>
    /// <returns></returns>
    public static int GetFloorColorId()
    {
        return GameData.GetInt(FLOOR_COLOR, 0);
    }
    public static void SetFloorColorId(int floorId)
    {
        GameData.SetInt(FLOOR_COLOR, floorId);
    }
    /// <summary>
    /// 部屋の開始地点の色
    /// </summary>
    /// <returns></returns>
    public static Color GetRoomStartColor()
    {
        return GetColor(ROOM_START_COLOR, 0F);
    }
    /// <summary>
    /// 部屋の終わり地点の色
    /// </summary>
    /// <returns></returns>
    public static Color GetRoomEndColor()
    {
        return GetColor(ROOM_END_COLOR, 1F);
    }

    /// <summary>
    /// 部屋の色をリセットする
    /// </summary>
    public static void ResetRoomColor()
    {
        Color endColor = GetRoomEndColor();
        // The new start color is the previous end color at a quarter of its brightness. Example:
        // an end color of (0.8, 0.4, 0.2) gives a start color of (0.2, 0.1, 0.05).
        SetColor(ROOM_START_COLOR, endColor.r * .25F, endColor.g * .25F, endColor.b * .25F);

        // One channel is forced into the 0.7 to 1.0 range, so the end color is always bright in at
        // least one channel. The other two channels can take any value from 0 to 1.
        float high = .7F + UnityEngine.Random.value * .3F;
        float low = UnityEngine.Random.value;
        float middle = UnityEngine.Random.value;

        // Integer Range excludes 3, so this yields 0, 1 or 2 and puts the bright value in red,
        // green or blue respectively.
        int colorOfHigh = UnityEngine.Random.Range(0, 3);
        switch (colorOfHigh)
        {
            case 0:
                SetColor(ROOM_END_COLOR, high, low, middle);
                break;
            case 1:
                SetColor(ROOM_END_COLOR, low, high, middle);
                break;
            default:
                SetColor(ROOM_END_COLOR, middle, low, high);
                break;
        }
    }

    /// <summary>
    /// セーブデータから色を取得する（key：ベースとなるキー名／defaultValue：未設定時の色の値）
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    private static Color GetColor(string key, float defaultValue)
    {
        // Each channel has its own key, the base key plus r, g or b. Unset channels fall back to
        // defaultValue, so the start color defaults to black and the end color to white.
        float r = GameData.GetFloat(key + "r", defaultValue);
        float g = GameData.GetFloat(key + "g", defaultValue);
        float b = GameData.GetFloat(key + "b", defaultValue);

        return new Color(r, g, b);
    }
    /// <summary>
    /// 色をセーブデータに設定する（key：ベースとなるキー名／r,g,b：色の値）
    /// </summary>
    /// <param name="key"></param>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private static void SetColor(string key, float r, float g, float b)
    {
        GameData.SetFloat(key + "r", r);
        GameData.SetFloat(key + "g", g);
        GameData.SetFloat(key + "b", b);
    }

    #endregion
}
