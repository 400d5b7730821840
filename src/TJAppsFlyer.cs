/*
 * On Start, creates the Android Java wrapper and initializes it with a key and app ID.
 */
using UnityEngine;

public class TJAppsFlyer : MonoBehaviour
{
    private static AndroidJavaObject _TJAppsFlyer = null;

    private void Start()
    {
        _TJAppsFlyer = new AndroidJavaObject("com.tj.sdk.TJAppsFlyer");
        _TJAppsFlyer.Call("Init", "YOUR_APPSFLYER_DEV_KEY", "YOUR_APPSFLYER_APP_ID");
    }
}
