/*
 * Provides debug logging that is compiled in only when SHOW_DEBUG_LOG is defined and is routed
 * through ThreadHelper so worker threads log from the main thread. It also provides a queue
 * guarded by a single lock. Every queue member takes that same lock, so each call is atomic on its
 * own, but a Count check followed by Dequeue is not.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace DataService.Internal
{
    public static class ThreadLog
    {
        /// <summary>
        /// With the Conditional attribute, calls and their argument expressions are removed
        /// entirely when the symbol is undefined.
        /// </summary>
        [Conditional("SHOW_DEBUG_LOG")]
        public static void Log(string msg)
        {
            ThreadHelper.RunOnMainThread(() =>
            {
                UnityEngine.Debug.Log(msg);
            });
        }

        [Conditional("SHOW_DEBUG_LOG")]
        public static void LogError(string msg)
        {
            ThreadHelper.RunOnMainThread(() =>
            {
                UnityEngine.Debug.LogError(msg);
            });
        }
    }

    public class ThreadSafeQueue<T>
    {
        Queue<T> queue = new Queue<T>();
        object locker = new object();

        public void Enqueue(T item)
        {
            lock (locker)
            {
                queue.Enqueue(item);
            }
        }

        public T Dequeue()
        {
            lock (locker)
            {
                // Throws InvalidOperationException when the queue is empty.
                return queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (locker)
            {
                queue.Clear();
            }
        }

        public int Count
        {
            get
            {
                lock (locker)
                {
                    return queue.Count;
                }
            }
        }
    }
}
