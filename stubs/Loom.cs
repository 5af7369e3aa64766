// Stand-in for the third-party main-thread dispatcher (Loom), not its source: actions queued from
// any thread run on the main thread in a later frame, from a hidden driver object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    static readonly object _lock = new object();
    static List<Action> _queue = new List<Action>();
    static Loom _driver;

    public static void QueueOnMainThread(Action action)
    {
        lock (_lock)
        {
            if (!_driver)
            {
                GameObject go = new GameObject("Loom");
                _driver = go.AddComponent<Loom>();
                DontDestroyOnLoad(go);
            }
            _queue.Add(action);
        }
    }

    void Update()
    {
        List<Action> due;
        lock (_lock)
        {
            due = _queue;
            _queue = new List<Action>();
        }
        foreach (Action action in due)
            action();
    }

    void OnDestroy()
    {
        lock (_lock)
            _queue.Clear();
    }
}
