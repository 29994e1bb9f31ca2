/*
 * Runs work on a thread-pool thread and sends callbacks to Unity's main thread through UniRx's
 * MainThreadDispatcher. Run catches any exception from the work: if a handler was supplied it is
 * called on the worker thread itself, otherwise the exception is logged from the main thread.
 */
using System;
using System.Threading;
using UnityEngine;
using UniRx;

public static class ThreadHelper
{
    public static void Run(Action action, Action<Exception> onException = null)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            if (action != null)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    if (onException != null)
                    {
                        onException(e);
                    }
                    else
                    {
                        RunOnMainThread(() =>
                        {
                            Debug.LogError(e);
                        });
                    }
                }
            }
        });
    }

    public static void RunOnMainThread(Action action)
    {
        // Nothing runs when the action is null or the dispatcher is not yet initialised, so such
        // calls are dropped.
        if (action != null && MainThreadDispatcher.IsInitialized)
        {
            MainThreadDispatcher.Send(_ =>
            {
                if (action != null)
                {
                    action();
                }
            }, null);
        }
    }
}
