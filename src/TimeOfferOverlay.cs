/*
 * Shows a short offer that counts down from 5 seconds and closes itself when the time runs out.
 * Taking the offer plays a rewarded ad and also closes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeOfferOverlay : MonoBehaviour {
    private Action<bool> closeCallback;
    [SerializeField]
    private Text timeTx;
    private float timeElapsed = 0f;
    private Action rewardCallback;
    private Color normalColor;

    private void Awake() {
        normalColor = timeTx.color;
    }

    public void Active(Action<bool> _closeCallback, Action _rewardCallback) {
        this.gameObject.SetActive(true);

        closeCallback = _closeCallback;
        rewardCallback = _rewardCallback;

        // Active must run before the overlay updates, because Disactive calls closeCallback
        // without a null check. The label starts each showing in its normal color.
        timeElapsed = 5f;
        timeTx.color = normalColor;
    }

    public void Disactive() {
        // The close callback always receives true, whether the offer timed out or the ad button
        // was tapped.
        closeCallback(true);
        this.gameObject.SetActive(false);
    }

    public void OnMovie() {
        AudioManager.Se(SeIndex.TapBtn);
        AdManager.Instance.ShowReward(rewardCallback, AdManager.RewardType.CpSpecialOffer);

        Disactive();
    }

    /// Update is called once per frame
    private void Update() {
        // The label shows the time before it is reduced, so the first frame reads "5.0".
        timeTx.text = timeElapsed.ToString("F1");

        timeElapsed -= Time.deltaTime;

        // The text turns yellow below 3 seconds and red below 1, so 2.4 shows yellow.
        if (timeElapsed < 1f && timeTx.color != Color.red) {
            timeTx.color = Color.red;
        }
        else if (timeElapsed >= 1f && timeElapsed < 3f && timeTx.color != Color.yellow) {
            timeTx.color = Color.yellow;
        }

        if (timeElapsed <= 0f) {
            Disactive();
        }
    }
}
