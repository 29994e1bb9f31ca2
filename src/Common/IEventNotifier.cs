/*
 * Contract for a string-keyed event hub: callbacks subscribe by event type, with or without a
 * typed payload, and Notify fires them with or without data.
 */
namespace Common
{
    public interface IEventNotifier
    {
        EventListener Listen(string eventType, System.Action callback);

        EventListener Listen<T>(string eventType, System.Action<T> callback);

        void ListenOnce(string eventType, System.Action callback);

        void ListenOnce<T>(string eventType, System.Action<T> callback);

        void Notify(string eventType);

        void Notify(string eventType, object data);

        void Remove(string eventType);

        /// <summary>
        /// Only Listen returns the EventListener handle this overload takes, so one-shot
        /// subscriptions cannot be removed this way.
        /// </summary>
        void Remove(EventListener listener);

        void Clear();
    } // interface
} // namespace
