using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named timers on unscaled time, ticked by the TimerManager that Launch adds. Pause() stops them
/// all until GoOn(). A new timer under a name in use replaces the old one.
/// </summary>
public class TimerManager : MonoBehaviour
{
    private enum TimerKind
    {
        Delay,
        Repeat,
        Count,
    }

    private class Timer
    {
        public string name;
        public TimerKind kind;
        public float seconds;
        // double, so 20 s of 1/60 steps add up to 20 on the 1200th frame.
        public double elapsed;
        public Action<object[]> callBack;
        public Action<float, object[]> countCallBack;
        public object[] args;
        public bool removed;
    }

    private static TimerManager instance;
    private static List<Timer> timers = new List<Timer>();
    private static bool paused;

    public static void AddDelayTimer(string name, float seconds, Action<object[]> callBack, params object[] args)
    {
        Add(new Timer { name = name, kind = TimerKind.Delay, seconds = seconds, callBack = callBack, args = args });
    }

    public static void AddTimerRepeat(string name, float seconds, Action<object[]> callBack, params object[] args)
    {
        Add(new Timer { name = name, kind = TimerKind.Repeat, seconds = seconds, callBack = callBack, args = args });
    }

    /// <summary>
    /// Calls back every frame with the seconds left, and last with 0.
    /// </summary>
    public static void AddTimerCount(string name, float seconds, Action<float, object[]> callBack, params object[] args)
    {
        Add(new Timer { name = name, kind = TimerKind.Count, seconds = seconds, countCallBack = callBack, args = args });
    }

    public static void Destroy(string name)
    {
        Timer timer = timers.Find(t => t.name == name);
        if (timer != null)
        {
            timer.removed = true;
            timers.Remove(timer);
        }
    }

    public static void Pause()
    {
        paused = true;
    }

    public static void GoOn()
    {
        paused = false;
    }

    public static void ClearTimer()
    {
        foreach (Timer timer in timers)
        {
            timer.removed = true;
        }
        timers.Clear();
    }

    private static void Add(Timer timer)
    {
        Destroy(timer.name);
        timers.Add(timer);
    }

    void Awake()
    {
        instance = this;
        paused = false;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            ClearTimer();
        }
    }

    void Update()
    {
        if (instance != this || paused)
        {
            return;
        }

        // Over a copy: callbacks may add or destroy timers. Timers added now start next frame.
        foreach (Timer timer in timers.ToArray())
        {
            if (timer.removed || paused)
            {
                continue;
            }
            timer.elapsed += Time.unscaledDeltaTime;
            bool due = timer.elapsed >= timer.seconds - 1e-5;
            switch (timer.kind)
            {
                case TimerKind.Delay:
                    if (due)
                    {
                        Destroy(timer.name);
                        timer.callBack(timer.args);
                    }
                    break;
                case TimerKind.Repeat:
                    if (due)
                    {
                        timer.elapsed -= timer.seconds;
                        timer.callBack(timer.args);
                    }
                    break;
                case TimerKind.Count:
                    if (due)
                    {
                        Destroy(timer.name);
                    }
                    timer.countCallBack(due ? 0 : (float)(timer.seconds - timer.elapsed), timer.args);
                    break;
            }
        }
    }
}
