/*
 * Returns English UI and share texts unchanged, or their Japanese versions when the device's
 * system language is Japanese. The English text itself is the lookup key, so callers pass the
 * exact English string they would display. The share messages are built from these texts plus a
 * hashtag suffix, and the result message takes its cat points from a ScoreManager. Notification
 * texts are picked by level.
 */
using System.Collections.Generic;
using UnityEngine;


public class LanguageData
{
    /// <summary>
    /// Keys must match the callers' English strings character for character, including line breaks
    /// and spacing. A key missing here throws KeyNotFoundException only on Japanese devices,
    /// because the English path never reads the dictionary.
    /// </summary>
    static readonly Dictionary<string,string> Data = new Dictionary<string, string>
    {
        {"Free","解放"},
        {"Save","保護"},
        {"CatPt","ネコ点"},
        {"Tap To Start","タップでスタート"},
        {"Continue?","復活する？"},
        {"(Watch Ad)","（後で広告を見る）"},
        {"Result","結果発表"},
        {"NO\nADS","広告\n非表示"},
        {"SE","効果音"},
        {"BGM","音楽"},
        {"VIBE","バイブ"},
        {"RATE GAME","ゲームを評価する"},
        {"RE\nSTORE","リストア"},
        {"GAME\nCENTER","ゲーム\nセンター"},
        {"ON","オン"},
        {"OFF","オフ"},
        {"SNS","シェア"},
        {"Select\nPlayer","操作する"},
        {"Select\nCompanion","助ける"},
        {"Selected","選択中"},
        {"Floor Color:","部屋の色："},
        {"Dark","暗い"},
        {"Light","明るい"},
        {"Unlock?","解除する？"},
        {"Loading...", "読み込み中…"},
        { "Need More CP!!", "くっ…CPが足りない！" },
        { "Get 500 CP!!\n(Watch Ad)", "500 CP ゲット\n（広告を見る）" },
        { "Get 1,500 CP!!\n(Watch Ad)", "1,500 CP ゲット\n（広告を見る）" },
        { "Special Offer!!", "スペシャルチャンス！" },
        {"Now playing \"Cats Us\"!","キャッツアスをプレイ中！"},
        {"Get {0:N0} Cats Point!","{0:N0}ネコ点獲得！"},
        {"mew...(Help us...)", "ニャー…（助けて…）"},
        {"mew------!!(Please...Help!)", "ニャーーーー！（お願い！助けて！）"},
        {"mew!!mew!!mew!!mew----!!(xxxxxxx)", "ニャー！ニャー！ニャー！ニャーーー！（翻訳不可）"},

        {"How To Play", "操作説明" },
        {"1. Swipe, Cat Move", "・指を動かすと猫も動く"},
        {"2. Tap Off,  Cat Jump", "・指を離すと<color=#FF0000>ジャンプ</color>する"},
        {"3. More Off, Jump(x2)", "・さらにタップで2段飛び"},
    };

    /// <summary>
    /// The leading and trailing spaces keep the hashtags apart from the text before them and from
    /// anything a share sheet adds after them.
    /// </summary>
    const string TAG = " #TORTELIO #CatsUs ";

    public LanguageData() { }
    public static bool IsJapan
    {
        get
        {
            return Application.systemLanguage == SystemLanguage.Japanese;
        }
    }

    public static string GetText(string key)
    {
        if (IsJapan)
        {
            return Data[key];
        }
        else
        {
            return key;
        }
    }

    public static string GetSkinShareMessage()
    {
        return GetText("Now playing \"Cats Us\"!") + TAG;
    }

    public static string GetResultShareMessage(ScoreManager score)
    {
        // N0 formats with the current culture's digit grouping and no decimals, so 1500 points
        // become "1,500" under an English culture.
        string message = GetText("Now playing \"Cats Us\"!") + string.Format(GetText("Get {0:N0} Cats Point!"), score.CalCatsPoint()) + TAG;
        Debug.Log(message);
        return message;
    }

    /// <summary>
    /// Level 0 and level 1 each get their own text, and every other value, including negatives,
    /// gets the third text.
    /// </summary>
    public static string GetNotificationMessage(int level)
    {
        if (level == 0)
        {
            return GetText("mew...(Help us...)");
        }
        else if(level == 1)
        {
            return GetText("mew------!!(Please...Help!)");
        }
        else
        {
            return GetText("mew!!mew!!mew!!mew----!!(xxxxxxx)");
        }
    }

}
