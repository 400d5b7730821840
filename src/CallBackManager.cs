/*
 * Keeps CallBackInfo objects in a static table under string keys, so that a key can be passed to
 * native code and the matching callbacks found again when a reply comes back. Set stores an entry
 * and returns its key. Get looks the entry up, removing it by default, and returns an empty
 * CallBackInfo when none is found, so callers can call Run without a null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CallBackManager : MonoBehaviour
{
    /// <summary>
    /// Shared by every caller; an entry stays until Get with clear true or Clear removes it.
    /// </summary>
    private static Dictionary<string, CallBackInfo> CallBacks = new Dictionary<string, CallBackInfo>();
    private static int SetCount = 0;

    /// <summary>
    /// Key is Unix seconds plus the count of keys made so far, such as "120-3". A null cbi still gets
    /// a key but nothing is stored.
    /// </summary>
    public static string Set(CallBackInfo cbi)
    {
        string key = CallBackManager.DT2UT(System.DateTime.Now) + "-" + SetCount++;
        if (cbi != null)
        {
            CallBacks[key] = cbi;
        }
        return key;
    }

    public static CallBackInfo Get(string key, bool clear = true)
    {
        CallBackInfo cbi = null;
        // With clear false the entry is kept, so later events sent with the same key still find
        // it.
        if (CallBacks.TryGetValue(key, out cbi) && clear)
        {
            CallBacks.Remove(key);
        }
        if (cbi == null)
        {
            cbi = new CallBackInfo();
        }
        return cbi;
    }

    public static void Clear(string key)
    {
        if(CallBacks.ContainsKey(key))
        {
            CallBacks.Remove(key);
        }
    }

    /// <summary>
    /// Seconds since 1970-01-01 in the input's Kind; for DateTime.Now that counts from local
    /// midnight, not UTC.
    /// </summary>
    private static int DT2UT(System.DateTime dateTime)
    {
        DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, dateTime.Kind);
        DateTime time = Convert.ToDateTime(dateTime);
        return Convert.ToInt32((time - baseDateTime).TotalSeconds);
    }
}

public class CallBackInfo
{
    private Dictionary<string, Action> callbacks = new Dictionary<string, Action>();

    public void Add(string key, Action value)
    {
        // On a missing key Get returns null, and null + value yields value alone; existing
        // handlers are kept and the new one runs after them.
        Set(key, Get(key) + value);
    }

    public void Run(string key)
    {
        Action action = null;
        // A missing key or a null action does nothing.
        if (callbacks.TryGetValue(key, out action) && action != null)
        {
            action();
        }
    }

    public void Set(string key, Action value)
    {
        callbacks[key] = value;
    }

    public Action Get(string key)
    {
        Action action = null;
        callbacks.TryGetValue(key, out action);
        return action;
    }
}
