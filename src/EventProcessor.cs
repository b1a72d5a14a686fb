/*
 * Runs queued actions on Unity's main thread: any thread can call QueueEvent, which enqueues under
 * a lock, and each Update moves the pending queue to a second queue while locked, then invokes
 * those actions outside the lock. The first instance to wake becomes the static instance and
 * survives scene loads; Instance throws until one exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventProcessor : MonoBehaviour {

    private static EventProcessor _instance;
    private object m_queueLock = new object();
    private Queue<Action> m_queuedEvents = new Queue<Action>();
    private Queue<Action> m_executingEvents = new Queue<Action>();

    public void QueueEvent(Action action)
    {
        lock (m_queueLock)
        {
            m_queuedEvents.Enqueue(action);
        }
    }

    void Update()
    {
        // Actions queued during this loop wait for the next frame, and other threads are never
        // blocked while actions run.
        MoveQueuedEventsToExecuting();

        while (m_executingEvents.Count > 0)
        {
            Action action = m_executingEvents.Dequeue();
            action();
        }
    }

    void MoveQueuedEventsToExecuting()
    {
        lock (m_queueLock)
        {
            while (m_queuedEvents.Count > 0)
            {
                Action action = m_queuedEvents.Dequeue();
                m_executingEvents.Enqueue(action);
            }
        }
    }

    public static bool Exists()
    {
        return _instance != null;
    }

    public static EventProcessor Instance()
    {
        if (!Exists())
        {
            throw new Exception("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added the MainThreadExecutor Prefab to your scene.");
        }
        return _instance;
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        
    }

    /// <summary>
    /// Only the registered instance clears the static; a duplicate that never registered leaves it.
    /// </summary>
    void OnDestroy()
    {
        if (_instance == this) _instance = null;
    }

}
