/*
 * Connects to an Android receiver that reports home-key and similar events. Start creates the Java
 * object; OnApplicationPause unregisters the receiver on pause and registers it again on resume.
 * Events arrive as a string at TJHomeWatcherReceiver_OnReceive. "Homekey" and "ActivitySwitch"
 * both invoke the static OnHomekey action, while lock and assist events are only logged.
 */
using UnityEngine;
using System;

public class TJHomeWatcherReceiver : MonoBehaviour
{
    private static AndroidJavaObject _TJHomeWatcherReceiver;
    /// <summary>
    /// Static, so handlers added by other classes, such as TJSDK's, survive independently of any
    /// instance.
    /// </summary>
    public static Action OnHomekey = null;

	void Start ()
    {
        _TJHomeWatcherReceiver = new AndroidJavaObject("com.tj.sdk.TJHomeWatcherReceiver");
        _TJHomeWatcherReceiver.Call("Init");
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (_TJHomeWatcherReceiver != null)
            {
                _TJHomeWatcherReceiver.Call("UnregisterHomeKeyReceiver");
            }
        }
        else
        {
            if (_TJHomeWatcherReceiver != null)
            {
                _TJHomeWatcherReceiver.Call("RegisterHomeKeyReceiver");
            }
        }
    }

    public void TJHomeWatcherReceiver_OnReceive(string param)
    {
        switch (param)
        {
            case "Homekey":
                Debug.Log("Homekey");
                if (OnHomekey != null)
                {
                    OnHomekey();
                }
                break;
            case "ActivitySwitch":
                Debug.Log("ActivitySwitch");
                if (OnHomekey != null)
                {
                    OnHomekey();
                }
                break;
            case "Lock":
                Debug.Log("Lock");
                break;
            case "Assist":
                Debug.Log("Assist");
                break;
            default:
                break;
        }
    }
}
