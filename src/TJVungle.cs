/*
 * Wraps the Vungle video SDK. Start initializes it and subscribes to ad start and finish events,
 * and ShowVideo either plays an ad or reports no ad. Only one CallBackInfo is held, in a static
 * field that each ShowVideo replaces, so events go to the latest caller.
 */
using UnityEngine;

public class TJVungle : MonoBehaviour
{
    private static CallBackInfo CallBack;

    void Start()
    {
        Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "Test_Windows");

        Vungle.onAdStartedEvent += () =>
        {
            CallBack.Run(ADResult.开始展示.ToString());
        };
        Vungle.onAdFinishedEvent += (AdFinishedEventArgs args) =>
        {
            if (args.IsCompletedView)
            {
                // A completed view runs the success callback before close; a view that was not
                // completed runs only close.
                CallBack.Run(ADResult.展示成功.ToString());
            }
            CallBack.Run(ADResult.关闭.ToString());
        };
    }

    public static void ShowVideo(CallBackInfo cbi, bool incentivized = false)
    {
        CallBack = cbi;
        if (Vungle.isAdvertAvailable())
        {
            Vungle.playAd(incentivized, string.Empty, 6);
        }
        else
        {
            CallBack.Run(ADResult.没有广告.ToString());
        }
    }

    public enum ADResult
    {
        没有广告,
        开始展示,
        展示成功,
        关闭,
    }
}
