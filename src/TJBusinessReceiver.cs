/*
 * On Start, creates the Android Java receiver and calls its Init with no arguments.
 */
using UnityEngine;

public class TJBusinessReceiver : MonoBehaviour
{
    private static AndroidJavaObject _TJBusinessReceiver = null;

	void Start () {
        _TJBusinessReceiver = new AndroidJavaObject("com.tj.sdk.TJBusinessReceiver");
        _TJBusinessReceiver.Call("Init");
	}	
}
