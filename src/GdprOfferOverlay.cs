/*
 * Consent offer overlay. Accepting grants 1500 cats points, runs the reward callback, records
 * acceptance and saves. Either choice closes the overlay.
 */
using UnityEngine;
using talbelio;

public class GdprOfferOverlay : MonoBehaviour
{    
    System.Action<bool> closeCallback;
    System.Action rewardCallback;

    public void Active(System.Action<bool> _closeCallback, System.Action _rewardCallback) {
        gameObject.SetActive(true);
        closeCallback = _closeCallback;
        rewardCallback = _rewardCallback;
    }
    public void Disactive() {
        // Both accept and decline report true to the close callback, so the callback alone cannot
        // tell them apart. Active must be called first, or the callback is null.
        closeCallback(true);
        gameObject.SetActive(false);
    }

    public void OnAccept(){
        AudioManager.Se(SeIndex.TapBtn);
        DataManager.AddCatsPoint(1500);
        rewardCallback();
        // Acceptance is recorded before Save, so the points and the consent are stored together.
        DataManager.AcceptGdpr();
        DataManager.Save();
        Disactive();
    }

    public void OnUnaccept(){
        AudioManager.Se(SeIndex.TapBtn);
        Disactive();
    }

    public void OnPrivacyPolicy(){
        Application.OpenURL("https://www.publisher.example/privacy_policy");
    }
}
