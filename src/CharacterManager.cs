/*
 * Answers lookups by id into a fixed character table, where the id is the row index. Each row
 * pairs a system name, used for paths and analytics, with localized names and an unlock cost. The
 * selected ids, unlock flags and current cp come from DataManager and are combined with the table
 * to answer path and unlock queries.
 */
using UnityEngine;

/// <summary>
/// キャラを管理するマネージャー
/// </summary>
public static class CharacterManager
{
    /// <summary>
    /// キャラのデータ（システム名・id・日本語名・英語名・解放に必要なcp）
    /// </summary>
    readonly static string[,] data = new string[,]
    {
        { "BossCat", "0", "0", "\u30cd\u30b3\u592a\u90ce", "Mr.Cat", "0" },
        { "Cat", "0", "1", "\u30cd\u30b3\u592a\u90ce\u30fb\u88f8", "A Cat", "0" },
        { "DrCat", "0", "2", "\u30cd\u30b3\u535a\u58eb", "Dr.Cat", "500" },
        { "Mameshiba", "0", "3", "\u307e\u3081\u3057\u3070", "Mameshiba", "2000" },
        { "Lee", "0", "4", "\u30ea\u30fc\u3055\u3093", "Mr.Kung-Fu", "2000" },
        { "FunkyOld", "0", "5", "\u30d5\u30a1\u30f3\u30ad\u30fc\u4ed9\u4eba", "Crazy Hermit", "2000" },
        { "BeachGal", "0", "6", "\u767d\u30ae\u30e3\u30eb", "Beach Girl", "3000" },
    };

    /// <summary>
    /// 少しキャラを暗くする
    /// </summary>
    public const float MATERIAL_COLOR = 0.90588236F;

    /// <summary>
    /// キャラのシステム名を取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetCharaSystemName(int id)
    {
        // In each row, column 0 is the system name, column 2 repeats the row index, columns 3 and
        // 4 hold the Japanese and English names, and column 5 holds the cp cost as text.
        return data[id, 0];
    }
    /// <summary>
    /// キャラのゲーム内の名前を取得
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static string GetCharaName(int id)
    {
        if (LanguageData.IsJapan)
            return data[id, 3];

        return data[id, 4];
    }

    /// <summary>
    /// キャラの解放に必要なcp
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static int GetUnlockCp(int id)
    {
        // The cost is stored as a string and parsed on every call.
        return int.Parse(data[id, 5]);
    }

    /// <summary>
    /// プレイヤーのキャラパスを取得
    /// </summary>
    /// <returns></returns>
    public static string GetPlayerPath()
    {
        // The saved id is used directly as a row index, so it must lie within the table's rows.
        return data[DataManager.GetPlayerCharacterId(), 0];
    }
    /// <summary>
    /// コンパニオンのキャラパスを取得
    /// </summary>
    /// <returns></returns>
    public static string GetCompanionPath()
    {
        return data[DataManager.GetCompanionCharacterId(), 0];
    }
    /// <summary>
    /// パスのリストを返します
    /// </summary>
    /// <returns></returns>
    public static string[,] GetCharacterPathList()
    {
        // Returns the array itself rather than a copy, so changes made by callers alter the table.
        return data;
    }

    /// <summary>
    /// 解除できるスキンがあるかチェック
    /// </summary>
    /// <returns></returns>
    public static bool CheckIsThereUnlockableSkin()
    {
        int index = GetUnlockableSkinFirstIndex();

        if (index >= 0) return true;

        return false;
    }
    /// <summary>
    /// 解除できるスキンのうち配列上で最も先に来るスキンのindexを返します
    /// </summary>
    /// <returns></returns>
    public static int GetUnlockableSkinFirstIndex()
    {
        int cp = DataManager.GetCurrentCp();

        // Scans rows in order and returns the first one that is affordable and still locked.
        // Example: with 2500 cp, id 2 unlocked and id 3 locked, the result is 3. Ids 0 and 1
        // always count as unlocked, so they are never returned.
        for (int i = 0; i < data.GetLength(0); i++)
        {
            if (cp >= GetUnlockCp(i) && !DataManager.GetIsUnlockCharacter(i))
            {
                return i;
            }
        }

        return -1;
    }
}
