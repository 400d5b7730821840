/*
 * Front for the game's platform services. Start starts analytics and, on Android, subscribes to
 * the home-key event. Static methods forward sharing, leaderboard and ad requests to the platform
 * wrappers. Ad calls do work only on Android and do nothing on iOS; elsewhere a rewarded video
 * counts as watched at once. After a home key or activity switch, the next resume shows an
 * interstitial.
 */
using UnityEngine;

public class TJSDK : MonoBehaviour
{
    public static bool isFirst = true;

    private bool onHome = false;

    void Awake()
    {
    }

    void Start()
    {
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "fentevan");
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // Android only; the next resume shows an interstitial and clears onHome.
                TJHomeWatcherReceiver.OnHomekey += () => {
                    onHome = true;
                };
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
        }
        else
        {
            if (onHome)
            {
                // With null, CallBackManager hands out a key but stores nothing, so Java events
                // for it run on an empty CallBackInfo.
                ShowInterstitial(null);
                onHome = false;
            }
        }
    }

    public static void Share(CallBackInfo cbi)
    {
        TJFacebook.Share(string.Empty, "WOW! I just get unbelievable combos in Ball VS Block: 999 Combo!  Try to challenge!", null, null, cbi);
    }

    public static void ShowRanking(string id)
    {
        TJGooglePlay.ShowLeaderboards(id);
    }

    public static void SubmitScore(string id, long score)
    {
        TJGooglePlay.SubmitScore(id, score);
    }

    public static void ShowBanner(bool show)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                TJFacebookAD.ShowBanner(show);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    public static void ShowInterstitial(CallBackInfo cbi)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                TJFacebookAD.ShowInterstitial(cbi);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                break;
        }
    }

    public static void ShowIncentivized(CallBackInfo cbi)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                // This Add is matched by a Sub on close and on no-ad, the two results that end the
                // video.
                ProtectImage.Add(null, false);
                // Add combines with handlers the caller already set for these keys instead of
                // replacing them.
                cbi.Add(TJVungle.ADResult.关闭.ToString(), delegate { ProtectImage.Sub(); });
                cbi.Add(TJVungle.ADResult.没有广告.ToString(), delegate { ProtectImage.Sub(); });
                TJVungle.ShowVideo(cbi, true);
                break;
            case RuntimePlatform.IPhonePlayer:
                break;
            default:
                // On other platforms, such as the editor, the reward callback runs immediately
                // without a video.
                cbi.Run(TJVungle.ADResult.展示成功.ToString());
                break;
        }
    }
}
