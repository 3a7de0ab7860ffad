/*
 * Scene singleton that gives the rest of the game one entry point to the loading, prompt,
 * timed-offer and consent overlays. Before either offer opens, it logs a screen event through
 * AnalyticsManager. The callbacks are handed to the overlay unchanged, so the offer decides when
 * to call them.
 */
using UnityEngine;

public class OverlayUiController : SingletonMonoBehaviour<OverlayUiController>
{
    //***** SerializeField *****//
    [SerializeField]
    LoadingOverlay loading;

    [SerializeField]
    PromptOverlay prompt;

    [SerializeField]
    TimeOfferOverlay timeOffer;

    [SerializeField]
    GdprOfferOverlay gdprOffer;
    // Use this for initialization
    void Start() {
        
    }

    public void Loading(bool isTransparent, bool isAutoHide, float autoHideTime = 0f) {
        loading.Active(isTransparent, isAutoHide, autoHideTime);
    }

    public void HideLoading(){
        loading.Disactive();
    }

    public void Prompt(string message = null) {
        // Every prompt holds at full visibility for 2 s after fading in; the message is passed on
        // to PromptOverlay.
        prompt.Active(2f, message);
    }

    public void TimeOffer(System.Action<bool> closedCallback, System.Action _rewardCallback) {
        AnalyticsManager.LogScreen("TimeOffer");
        timeOffer.Active(closedCallback, _rewardCallback);
    }



    public void GdprOffer(System.Action<bool> closedCallback, System.Action _rewardCallback) {
        AnalyticsManager.LogScreen("GdprOffer");
        gdprOffer.Active(closedCallback, _rewardCallback);
    }
}
