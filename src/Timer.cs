/*
 * Runs an action after a delay, using a coroutine on a Timer object that is created on first use
 * and reused afterward.
 */
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour
{
    private static Timer Instance = null;
    private static IEnumerator delayToDo(System.Action todo, float t)
    {
        // A zero or negative delay runs the action within the DelayToDo call, because a coroutine
        // runs up to its first yield at once.
        if (t > 0)
        {
            yield return new WaitForSeconds(t);
        }
        if (todo != null)
        {
            todo();
        }
    }

    public static void DelayToDo(System.Action todo, float t = 0)
    {
        if (Instance == null)
        {
            Instance = new GameObject("Timer").AddComponent<Timer>();
        }
        Instance.StartCoroutine(delayToDo(todo, t));
    }
}
