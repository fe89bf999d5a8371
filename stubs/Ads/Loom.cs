// Stand-in for the community Loom script: runs queued actions on the frame loop (main thread), optionally after a delay.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private struct Delayed
    {
        public float time;
        public Action action;
    }

    private static readonly object s_Lock = new object();
    private static readonly List<Delayed> s_Queue = new List<Delayed>();
    private static Loom s_Current;

    /// <summary>
    /// The dispatcher's behaviour, made on first use (again after the engine destroyed it).
    /// </summary>
    public static Loom Current
    {
        get
        {
            if (s_Current == null)
            {
                var go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                s_Current = go.AddComponent<Loom>();
            }
            return s_Current;
        }
    }

    public static void QueueOnMainThread(Action action)
    {
        QueueOnMainThread(action, 0f);
    }

    /// <summary>
    /// Runs the action on a coming frame, once delaySec of game time (Time.time) has passed.
    /// </summary>
    public static void QueueOnMainThread(Action action, float delaySec)
    {
        if (action == null)
        {
            return;
        }
        lock (s_Lock)
        {
            s_Queue.Add(new Delayed { time = Time.time + delaySec, action = action });
        }
        // Re-subscribing keeps exactly one subscription.
        EngineLoop.Updating -= RunDue;
        EngineLoop.Updating += RunDue;
    }

    private static void RunDue()
    {
        var due = new List<Action>();
        lock (s_Lock)
        {
            float now = Time.time;
            for (int i = 0; i < s_Queue.Count; i++)
            {
                if (s_Queue[i].time <= now)
                {
                    due.Add(s_Queue[i].action);
                    s_Queue.RemoveAt(i);
                    i--;
                }
            }
        }
        foreach (var action in due)
        {
            action();
        }
    }
}
