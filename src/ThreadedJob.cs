/*
 * Base for work run on a background thread: Start launches Run, which calls the subclass's
 * ThreadFunction and then sets isDone under a lock. Callers poll Update from the main thread; once
 * isDone is set it calls OnFinished and returns true, so OnFinished runs on the polling thread,
 * not the worker.
 */
using UnityEngine;
using System.Collections;

using System.Threading;


public class ThreadedJob
{

    private object m_kLockHandle = new object();
    private bool m_bIsDone = false;
    private Thread m_kThread;

    public bool isDone
    {
        get
        {
            bool bTemp;
            lock (m_kLockHandle)
            {
                bTemp = m_bIsDone;
            }
            return bTemp;
        }
        set
        {
            lock (m_kLockHandle)
            {
                m_bIsDone = value;
            }
        }
    }

    public virtual void Start()
    {
        m_kThread = new Thread(Run);
        m_kThread.Name = "G5Tango_" + this.GetType().Name;
        m_kThread.Start();
    }
    /// <summary>
    /// Start must have run first, since m_kThread is set only there.
    /// </summary>
    public virtual void Abort()
    {
        m_kThread.Abort();
    }

    public virtual void Join()
    {
        m_kThread.Join();
    }

    public virtual bool Update()
    {
        // Every call after completion calls OnFinished again, so pollers should stop once this
        // returns true.
        if (isDone)
        {
            OnFinished();
            return true;
        }
        return false;
    }

    

    protected virtual void ThreadFunction() { }

    protected virtual void OnFinished() { }

    IEnumerator WaitFor()
    {
        while (!Update())
        {
            yield return null;
        }
    }
    
    private void Run()
    {
        ThreadFunction();
        isDone = true;
        
    }

}
