// Stand-in for the ad SDK bridge (ADHelper, and ADInterface that PluginsBinding implements). No ad
// network is reached: an ad "loads" at once when asked for, unless a test has set fill to false,
// and "plays" in no time; as with the SDK, what a shown ad reports reaches the listener on a later
// frame, through the bridge's callback receiver.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface ADInterface
{
    void OnSdkInitialized(bool isSucc, string msg);
    void OnInterstitialLoaded(string adUnitId);
    void OnInterstitialDisplayed(string adUnitId);
    void OnInterstitialDismissed(string adUnitId);
    void OnRewardedAdLoaded(string adUnitId);
    void OnRewardedAdDisplayed(string adUnitId);
    void OnRewardedAdReceived(string adUnitId);
    void OnRewardedAdClosed(string adUnitId);
    void OnRewardedAdFailedToDisplay(string adUnitId, string err);
}

public static class ADHelper
{
    /// <summary>Whether the network has ads. With false (tests only) nothing loads, and a loaded ad
    /// fails to display.</summary>
    public static bool fill = true;

    static ADInterface listener;
    static ADCallbacks receiver;
    static bool interstitialLoaded;
    static bool rewardedLoaded;
    /// <summary>Whether a banner shows.</summary>
    public static bool bannerShown { get; private set; }

    public static void Init(ADInterface adListener)
    {
        Debug.Log("ADHelper.Init");
        listener = adListener;
        receiver = new GameObject("ADHelper").AddComponent<ADCallbacks>();
        interstitialLoaded = rewardedLoaded = false;
        listener.OnSdkInitialized(true, "stand-in");
    }

    public static void Cache(string kind)
    {
        Debug.Log("ADHelper.Cache " + kind + (fill ? ": loaded" : ": no fill"));
        if (!fill || listener == null)
            return;
        if (kind == "Interstitial")
        {
            interstitialLoaded = true;
            listener.OnInterstitialLoaded(kind);
        }
        else if (kind == "Rewarded")
        {
            rewardedLoaded = true;
            listener.OnRewardedAdLoaded(kind);
        }
    }

    public static bool HasRewardedVideo()
    {
        Debug.Log("ADHelper.HasRewardedVideo: " + rewardedLoaded);
        return rewardedLoaded;
    }

    public static bool ShowRewardedVideo(string placement)
    {
        bool play = rewardedLoaded && fill;
        rewardedLoaded = false;
        Debug.Log("ADHelper.ShowRewardedVideo: " + (play ? "played" : "failed"));
        if (!play)
        {
            receiver.Post(() => listener.OnRewardedAdFailedToDisplay("Rewarded", "no ad loaded"));
            return false;
        }
        receiver.Post(() =>
        {
            listener.OnRewardedAdDisplayed("Rewarded");
            listener.OnRewardedAdReceived("Rewarded");
            listener.OnRewardedAdClosed("Rewarded");
        });
        return true;
    }

    public static bool ShowInterstitial(string placement)
    {
        bool play = interstitialLoaded && fill;
        interstitialLoaded = false;
        Debug.Log("ADHelper.ShowInterstitial " + placement + ": " + (play ? "played" : "none"));
        if (!play)
            return false;
        receiver.Post(() =>
        {
            listener.OnInterstitialDisplayed("Interstitial");
            listener.OnInterstitialDismissed("Interstitial");
        });
        return true;
    }

    public static bool ShowBanner()
    {
        Debug.Log("ADHelper.ShowBanner");
        bannerShown = true;
        return true;
    }

    public static void HideBanner()
    {
        Debug.Log("ADHelper.HideBanner");
        bannerShown = false;
    }

    public static bool IsReview()
    {
        Debug.Log("ADHelper.IsReview: false");
        return false;
    }
}

/// <summary>The bridge's callback receiver: hands the ads' reports to the game on the next frame.</summary>
public class ADCallbacks : MonoBehaviour
{
    readonly Queue<Action> pending = new Queue<Action>();

    public void Post(Action report) => pending.Enqueue(report);

    void Update()
    {
        while (pending.Count > 0)
            pending.Dequeue()();
    }
}
