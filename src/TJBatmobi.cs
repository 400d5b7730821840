/*
 * On Start, creates the Android Java wrapper and initializes it with an app key.
 */
using UnityEngine;

public class TJBatmobi : MonoBehaviour
{
    private static AndroidJavaObject _TJBatmobi = null;

    private void Start()
    {
        _TJBatmobi = new AndroidJavaObject("com.tj.sdk.TJBatmobi");
        _TJBatmobi.Call("Init", "YOUR_BATMOBI_APP_KEY");
    }
}
