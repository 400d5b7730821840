/*
 * Creates the Android Google Play wrapper on Start and offers static calls that submit a score or
 * open a leaderboard. Both calls do nothing while the Java object is null, that is, before Start
 * has run.
 */
using UnityEngine;

public class TJGooglePlay : MonoBehaviour
{
    private static AndroidJavaObject _TJGooglePlay = null;

    private void Start()
    {
        _TJGooglePlay = new AndroidJavaObject("com.tj.sdk.TJGooglePlay");
        _TJGooglePlay.Call("Init");
    }

    public void debug(string s)
    {
        Debug.Log(s);
    }

    public static void SubmitScore(string id, long score)
    {
        if (_TJGooglePlay == null) return;
        _TJGooglePlay.Call("SubmitScore", id, score);
    }

    public static void ShowLeaderboards(string id)
    {
        if (_TJGooglePlay == null) return;
        _TJGooglePlay.Call("ShowLeaderboards", id);
    }
}
