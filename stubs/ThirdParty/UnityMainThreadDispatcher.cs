// Stand-in for the UnityMainThreadDispatcher script (runs queued work on the main thread), written for running the project's code on .NET.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<Action> queue = new Queue<Action>();

    // Finds or creates the one persistent dispatcher.
    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<UnityMainThreadDispatcher>();
            if (instance == null)
            {
                var go = new GameObject(nameof(UnityMainThreadDispatcher));
                DontDestroyOnLoad(go);
                instance = go.AddComponent<UnityMainThreadDispatcher>();
            }
        }
        return instance;
    }

    // Safe to call from any thread; the action runs on the next Update.
    public void Enqueue(Action action)
    {
        lock (queue) queue.Enqueue(action);
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Update()
    {
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        Exception error = null;
        foreach (var action in actions)
        {
            try { action(); }
            catch (Exception e) { error ??= e; }
        }
        if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
    }
}
