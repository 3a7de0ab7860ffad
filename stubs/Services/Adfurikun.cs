// Stand-in for the Adfurikun movie ad SDK, which can't be had here: only the members AdManager
// calls. An ad is prepared once its kind is initialized. Playing one does what a phone does, at
// the next frame: the app goes to the background, the ad finishes and closes, and the app comes
// back. Each ad shown is printed.
using System;
using UnityEngine;

public abstract class AdfurikunMovieUtility
{
    public string name;
    public event Action<string, string> onFinishPlaying;
    public event Action<string, string> onCloseAd;
    protected bool initialized;

    protected void Play(string kind)
    {
        if (!initialized) return;
        Engine.Print("ad", kind + " ad shown");
        Engine.Later(() =>
        {
            Engine.Pause(true);
            onFinishPlaying?.Invoke(name, kind);
            onCloseAd?.Invoke(name, kind);
            Engine.Pause(false);
        });
    }
}

public class AdfurikunMovieRewardUtility : AdfurikunMovieUtility
{
    public static readonly AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();
    public void initializeMovieReward() => initialized = true;
    public bool isPreparedMovieReward() => initialized;
    public void playMovieReward() => Play("reward");
}

public class AdfurikunMovieInterstitialUtility : AdfurikunMovieUtility
{
    public static readonly AdfurikunMovieInterstitialUtility instance = new AdfurikunMovieInterstitialUtility();
    public void initializeMovieInterstitial() => initialized = true;
    public bool isPreparedMovieInterstitial() => initialized;
    public void playMovieInterstitial() => Play("interstitial");
}
