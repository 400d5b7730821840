// Stand-in for the Vungle ad SDK: an ad service, not rebuilt. playAd shows nothing: it raises the
// started and finished events at once, with a completed view. Whether an ad is available is a
// switch that the host and the tests turn.
using System;
using UnityEngine;

public class AdFinishedEventArgs : EventArgs
{
    public bool IsCompletedView { get; set; }
}

public static class Vungle
{
    /// <summary>Host and tests: whether isAdvertAvailable answers yes.</summary>
    public static bool adAvailable = true;

    public static event Action onAdStartedEvent;
    public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

    public static void init(string androidAppId, string iosAppId, string windowsAppId)
    {
        Debug.Log("Vungle.init " + androidAppId);
    }

    public static bool isAdvertAvailable() => adAvailable;

    public static void playAd(bool incentivized, string user, int orientation)
    {
        Debug.Log("Vungle.playAd incentivized=" + incentivized);
        onAdStartedEvent?.Invoke();
        onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
    }

    internal static void Reset()
    {
        adAvailable = true;
        onAdStartedEvent = null;
        onAdFinishedEvent = null;
    }
}
