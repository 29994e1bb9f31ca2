/*
 * Stand-in for UniRx's MainThreadDispatcher: Send queues an action from any thread, and the frame
 * loop of Engine runs the queue on the main thread at the start of each frame.
 */
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace UniRx
{
    public static class MainThreadDispatcher
    {
        static readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static bool IsInitialized
        {
            get { return Engine.Running; }
        }

        public static void Send(Action<object> action, object state)
        {
            queue.Enqueue(() => action(state));
        }

        internal static void RunQueued()
        {
            for (int n = queue.Count; n > 0; n--)
            {
                Action action;
                if (queue.TryDequeue(out action)) action();
            }
        }
    }
}
