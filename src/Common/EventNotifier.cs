/*
 * String-keyed publish and subscribe hub. Each Listen call wraps its callback in an EventListener
 * with a new increasing id and stores it under its event type; the returned listener is the handle
 * for Remove or for pausing. Notify collects the callbacks of unpaused listeners, drops one-shot
 * listeners and empty types, and only then invokes the collected callbacks, so callbacks may add
 * or remove listeners without disturbing the loop. EventNotifier<TClass> gives one lazily created
 * shared instance per type argument.
 */
using System;
using System.Collections.Generic;

namespace Common
{
	public class EventListener
	{
		/// <summary>
		/// Shared by every listener in every notifier, so each new listener gets the next id,
		/// starting at 1.
		/// </summary>
		private static long counter;
		
		public EventListener ()
		{
			counter++;
			Id = counter;
		}

		public string EventType { get; set; }

		public long Id { get; private set; }

		public Action<object> OnNotify { get; set; }

		public bool IsOnce { get; set; }

		public bool Pause { get; set; }
	}
	
	/// <summary>
	/// Each distinct TClass gets its own shared notifier; TClass serves only as a key and is never
	/// instantiated here.
	/// </summary>
	public class EventNotifier<TClass> : EventNotifier where TClass : IEventNotifier, new ()
	{
		private static IEventNotifier instance;

		public static IEventNotifier Instance {
			get {
				if (instance == null) {
					instance = new EventNotifier<TClass> ();
				}
				return instance;
			}
		}
	}
	
	public class EventNotifier : IEventNotifier
	{
		private Dictionary<string, Dictionary<long, EventListener>> dict = new Dictionary<string, Dictionary<long, EventListener>> ();

		public EventListener Listen (string eventType, Action callback)
		{
			EventListener listener = new EventListener {
				EventType = eventType,
				OnNotify = obj => {
					if (callback != null) {
						callback ();
					}
				}
			};
			AddListener (eventType, listener);
			return listener;
		}

		/// <summary>
		/// The data passed to Notify is cast to T, so a payload of another type throws inside
		/// Notify, as does a null payload when T is a value type.
		/// </summary>
		public EventListener Listen<T> (string eventType, Action<T> callback)
		{
			EventListener listener = new EventListener {
				EventType = eventType,
				OnNotify = obj => {
					if (callback != null) {
						callback ((T)obj);
					}
				}
			};
			AddListener (eventType, listener);
			return listener;
		}

		/// <summary>
		/// No handle is returned, so this listener leaves only by firing, by Remove(eventType) or
		/// by Clear.
		/// </summary>
		public void ListenOnce (string eventType, Action callback)
		{
			EventListener listener = new EventListener {
				EventType = eventType,
				IsOnce = true,
				OnNotify = obj => {
					if (callback != null) {
						callback ();
					}
				}
			};
			AddListener (eventType, listener);
		}

		public void ListenOnce<T> (string eventType, Action<T> callback)
		{
			EventListener listener = new EventListener {
				EventType = eventType,
				IsOnce = true,
				OnNotify = obj => {
					if (callback != null) {
						callback ((T)obj);
					}
				}
			};
			AddListener (eventType, listener);
		}

		private void AddListener (string eventType, EventListener listener)
		{
			if (dict.ContainsKey (eventType)) {
				Dictionary<long, EventListener> listeners = dict [eventType];
				listeners [listener.Id] = listener;
			} else {
				Dictionary<long, EventListener> listeners = new Dictionary<long, EventListener> ();
				listeners.Add (listener.Id, listener);
				dict.Add (eventType, listeners);
			}
		}

		public void Notify (string eventType)
		{
			Notify (eventType, null);
		}

		/// <summary>
		/// Unknown event types and empty listener sets are ignored.
		/// </summary>
		public void Notify (string eventType, object data)
		{
			if (dict.ContainsKey (eventType)) {
				Dictionary<long, EventListener> listeners = dict [eventType];
				if (listeners.Count > 0) {
					List<Action<object>> callbacks = new List<Action<object>> ();
					List<long> removes = new List<long> ();
					foreach (var item in listeners) {
						EventListener listener = item.Value;
						// Paused listeners are skipped entirely, so a paused one-shot listener
						// stays registered for a later notify.
						if(listener.Pause) {
							continue;
						}
						if (listener.OnNotify != null) {
							callbacks.Add (listener.OnNotify);
						}
						if (listener.IsOnce) {
							removes.Add (item.Key);
						}
					}

					// Removal happens before any callback runs, so a one-shot callback that raises
					// the same event again does not hear it.
					foreach (long l in removes) {
						listeners.Remove (l);
					}

					if (listeners.Count == 0) {
						dict.Remove (eventType);
					}

					// Callbacks run in dictionary enumeration order, and an exception in one stops
					// the rest.
					foreach (var item in callbacks) {
						item (data);
					}
				}
			}
		}

		public void Remove (string eventType)
		{
			if (dict.ContainsKey (eventType)) {
				dict.Remove (eventType);
			}
		}

		/// <summary>
		/// Looks up by the listener's current EventType, so changing that property after
		/// registering makes this miss the listener.
		/// </summary>
		public void Remove (EventListener listener)
		{
			if (listener != null) {
				string eventType = listener.EventType;
				if (dict.ContainsKey (eventType)) {
					Dictionary<long, EventListener> listeners = dict [eventType];
					if (listeners.ContainsKey (listener.Id)) {
						listeners.Remove (listener.Id);
						if (listeners.Count == 0) {
							dict.Remove (eventType);
						}
					}
				}
			}
		}
		
		public void Clear ()
		{
			dict.Clear ();
		}
	}
}
