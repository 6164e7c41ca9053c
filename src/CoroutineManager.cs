using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs actions later for objects that are not MonoBehaviours or may be disabled meanwhile.
/// </summary>
public class CoroutineManager : MonoBehaviour
{
    public static CoroutineManager Instance { get; private set; }

    public void Init()
    {
        Instance = this;
    }

    public void DelayFrame(Action action)
    {
        StartCoroutine(DelayFrameRoutine(action));
    }

    /// <summary>
    /// Waits in real seconds, so Time.timeScale does not stretch the delay.
    /// </summary>
    public void DelayTime(float seconds, Action action)
    {
        StartCoroutine(DelayTimeRoutine(seconds, action));
    }

    private IEnumerator DelayFrameRoutine(Action action)
    {
        yield return null;
        action();
    }

    private IEnumerator DelayTimeRoutine(float seconds, Action action)
    {
        yield return new WaitForSecondsRealtime(seconds);
        action();
    }
}
