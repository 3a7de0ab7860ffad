/*
 * Shows a number on the Text beside it and counts it up to a new value, one step a frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;	//! using UI

/// <summary>
/// 数値をカウントアップして表示するテキスト
/// </summary>
public class CountUpText : MonoBehaviour
{
    Text tx;
    int shownValue;

    //! Startより先に呼ばれても使えるように、必要になった時に取得する
    Text Tx
    {
        get
        {
            if (tx == null)
            {
                tx = GetComponent<Text>();
            }
            return tx;
        }
    }

    //! すぐに表示する
    public void Init(int value)
    {
        Show(value, null);
    }

    //! 現在の数値から指定した数値まで、指定したフレーム数でカウントアップする
    public IEnumerator CountUp(int value, int frames, string suffix = null)
    {
        int from = shownValue;
        for (int i = 1; i <= frames; i++)
        {
            Show(from + (int)((long)(value - from) * i / frames), suffix);
            yield return null;
        }
        Show(value, suffix);
    }

    void Show(int value, string suffix)
    {
        shownValue = value;
        Tx.text = value.ToString("N0") + suffix;
    }
}
