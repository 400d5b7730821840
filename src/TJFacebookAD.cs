/*
 * Bridges the Android ad wrapper. Start creates it with banner and interstitial placement IDs, and
 * static methods show or hide the banner or show an interstitial. For an interstitial, the
 * caller's CallBackInfo is stored in CallBackManager and only its key goes to Java. Java reports
 * events back to TJFacebookAD_OnADCallBack as a '|'-separated string, which looks the key up again
 * and runs the matching ADResult callback.
 */
using UnityEngine;

public class TJFacebookAD : MonoBehaviour
{
    private static AndroidJavaObject _TJFacebookAD = null;

    private void Start()
    {
        _TJFacebookAD = new AndroidJavaObject("com.tj.sdk.TJFacebookAD");
        _TJFacebookAD.Call("Init", "YOUR_FACEBOOK_BANNER_PLACEMENT_ID", "YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID");
    }

    /// <summary>
    /// Needs Start to have run first, since it uses the Java object Start creates; ShowInterstitial
    /// needs the same.
    /// </summary>
    public static void ShowBanner(bool show)
    {
        _TJFacebookAD.Call("ShowBanner", show);
    }

    public static void ShowInterstitial(CallBackInfo cbi)
    {
        _TJFacebookAD.Call("ShowInterstitial", new object[] { CallBackManager.Set(cbi) });
    }

    public void TJFacebookAD_OnADCallBack(string param)
    {
        // Format is kind|event|key, e.g. "Interstitial|OnDismissed|120-3" gives strs[2] = "120-3";
        // for an interstitial error, the message is at index 3.
        string[] strs = param.Split('|');
        switch (strs[0])
        {
            case "Banner":
                switch (strs[1])
                {
                    case "AdClicked":
                        break;
                    case "AdLoaded":
                        break;
                    case "OnError":
                        Debug.Log("error = " + strs[2]);
                        break;
                }
                break;
            case "Interstitial":
                switch (strs[1])
                {
                    case "OnClicked":
                        break;
                    case "OnLoaded":
                        break;
                    case "OnDisplayed":
                        // Display and start events pass clear false so the entry is still there
                        // for the later dismiss.
                        CallBackManager.Get(strs[2], false).Run(ADResult.展示.ToString());
                        break;
                    case "OnDismissed":
                        // Dismissal and no-ad end the show, so the entry is removed as it runs.
                        CallBackManager.Get(strs[2]).Run(ADResult.关闭.ToString());
                        break;
                    case "OnError":
                        Debug.Log("error = " + strs[3]);
                        break;
                    case "StartShow":
                        CallBackManager.Get(strs[2], false).Run(ADResult.开始展示.ToString());
                        break;
                    case "NoAD":
                        CallBackManager.Get(strs[2]).Run(ADResult.没有广告.ToString());
                        break;
                }
                break;
        }
    }

    public enum ADResult
    {
        没有广告,
        开始展示,
        关闭,
        展示,
        All,
    }
}
