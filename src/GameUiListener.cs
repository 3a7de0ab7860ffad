/*
 * Button handlers for the game screen: each plays the tap sound and forwards to GameUiController,
 * the IAP singleton or the share flow. Sharing captures a screenshot and shows an opaque loading
 * overlay for one second while the image is written. It then passes the message, the store link
 * and the image path to SocialConnector.
 */
using System.Collections;
using UnityEngine;
using talbelio;

public class GameUiListener : MonoBehaviour
{
    GameUiController uiController;

    // Use this for initialization
    void Start() {
        // Requires a GameUiController on the same GameObject; handlers called before Start would
        // find it null.
        uiController = GetComponent<GameUiController>();
    }

    public void OnContinue() {
        uiController.OnContinue();
    }

    public void OnNoAd() {
        AudioManager.Se(SeIndex.TapBtn);
        // Passes a fixed product identifier for the remove-ads purchase.
        IapManager.Instance.PurchaseButtonClick("jp.tortelio.catsus.noads");
    }

    public void OnSkin() {
        uiController.ShowSkins();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnSetting() {
        uiController.ShowSetting();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnShareSkin() {
        AudioManager.Se(SeIndex.TapBtn);
        AnalyticsManager.LogShare("skin_scene");
        StartCoroutine(Share(LanguageData.GetSkinShareMessage(), false));
    }


    public void OnShareScore() {
        AudioManager.Se(SeIndex.TapBtn);
        AnalyticsManager.LogShare("game_result_scene");
        StartCoroutine(Share(LanguageData.GetResultShareMessage(uiController.GameController.ScoreManager), true));
    }

    /// <summary>
    /// Only the score share turns game taps off for its whole duration and back on at the end; the
    /// skin share leaves them alone.
    /// </summary>
    IEnumerator Share(string message, bool isNeedTouchControll) {
        if (isNeedTouchControll) {
            uiController.GameController.SetTapEnabled(false);
        }
        ScreenCaptureManager.Capture();
        // The loading overlay appears only after one frame has passed since Capture.
        yield return null;
        OverlayUiController.Instance.Loading(true, false, 0f);
        yield return new WaitForSeconds(1f); //! 画像スクリーンショットの書き出し時間を稼ぐ
        OverlayUiController.Instance.HideLoading();
        SocialConnector.SocialConnector.Share(message, ReviewManager.STORE_URL, ScreenCaptureManager.ImagePath);
        if (isNeedTouchControll) {
            uiController.GameController.SetTapEnabled(true);
        }
    }

    public void OnClose() {
        uiController.HideFullUI();
        AudioManager.Se(SeIndex.TapBtn);
    }

    /// <summary>
    /// The debug level buttons change the stored level and refresh only the bar labels.
    /// </summary>
    public void OnDebugCourseLvUp() {
        DataManager.UpCurrentLv();
        uiController.UpdateLv();
        AudioManager.Se(SeIndex.TapBtn);
    }

    public void OnDebugCourseLvDown() {
        DataManager.DownCurrentLv();
        uiController.UpdateLv();
        AudioManager.Se(SeIndex.TapBtn);
    }
}
