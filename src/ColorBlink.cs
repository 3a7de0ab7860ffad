/*
 * Makes the Image beside it blink by pulsing its colour each frame, and gives it back its own
 * colour when stopped.
 */
using UnityEngine;
using UnityEngine.UI;	//! using UI

/// <summary>
/// 画像を点滅させるクラス
/// </summary>
public class ColorBlink : MonoBehaviour
{
    Image image;
    Color defaultColor;
    bool isBlink;
    float timeElapsed;

    //! Startより先に呼ばれても元の色を覚えておけるように、必要になった時に取得する
    Image Img
    {
        get
        {
            if (image == null)
            {
                image = GetComponent<Image>();
                defaultColor = image.color;
            }
            return image;
        }
    }

    public void Active()
    {
        if (!isBlink)
        {
            timeElapsed = 0;
        }
        isBlink = true;
    }

    public void Disactive()
    {
        isBlink = false;
        Img.color = defaultColor;
    }

    void Update()
    {
        if (!isBlink)
        {
            return;
        }
        timeElapsed += Time.deltaTime;
        // 0.2から1の間で透明度を脈打たせる
        float rate = 0.6f + 0.4f * Mathf.Sin(timeElapsed * 8f);
        Img.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, defaultColor.a * rate);
    }
}
