/*
 * Repeats the Common IEventNotifier member for member, but it is a distinct type, so an
 * implementation of one does not satisfy the other.
 */
using Common;

namespace DataService.Internal
{
    public interface IEventNotifier
    {
        EventListener Listen(string eventType, System.Action callback);

        EventListener Listen<T>(string eventType, System.Action<T> callback);

        /// <summary>
        /// Returns void, so a one-shot subscription can be dropped only by event type or by Clear.
        /// </summary>
        void ListenOnce(string eventType, System.Action callback);

        void ListenOnce<T>(string eventType, System.Action<T> callback);

        void Notify(string eventType);

        void Notify(string eventType, object data);

        void Remove(string eventType);

        void Remove(EventListener listener);

        void Clear();
    } // interface
} // namespace
