/*
 * Initializes the Facebook SDK on Start and offers a static Share that posts a link through
 * FB.ShareLink. The outcome is reported to the caller's CallBackInfo under the ShareResult names,
 * either cancelled or success. Errors and null results are only logged, so no callback runs for
 * them.
 */
using Facebook.Unity;
using System;
using UnityEngine;

public class TJFacebook : MonoBehaviour
{
    private void Start()
    {
        FB.Init(null, null, null);
    }

    public static void Share(string title, string text, string image, string url, CallBackInfo cbi)
    {
        // Empty url or image strings become null rather than being passed to the Uri constructor,
        // which throws on an empty string.
        FB.ShareLink(string.IsNullOrEmpty(url) ? null : new Uri(url), title, text, string.IsNullOrEmpty(image) ? null : new Uri(image), delegate (IShareResult result) {
            if (result != null)
            {
                if (string.IsNullOrEmpty(result.Error))
                {
                    if (result.Cancelled)
                    {
                        if (cbi != null)
                        {
                            cbi.Run(ShareResult.分享取消.ToString());
                        }
                    }
                    else if (cbi != null)
                    {
                        cbi.Run(ShareResult.分享成功.ToString());
                    }
                }
                else
                {
                    Debug.Log("TJFacebook ShareError = " + result.Error);
                }
            }
            else
            {
                Debug.Log("facebook call back gg???");
            }
        });
    }

    /// <summary>
    /// Member names, via ToString, are the keys callers register in their CallBackInfo.
    /// </summary>
    public enum ShareResult
    {
        分享成功,
        分享取消,
    }
}
