// Stand-in for Prism.Core (Prism.Events; not served by any registry here): an event aggregator whose
// events keep their subscribers and call them on Publish.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType();
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        /// <summary>
        /// Subscribers are held by strong references until removed, whereas Prism's default
        /// subscription keeps only a weak reference, so a subscriber that is no longer reachable is
        /// dropped there but still called here.
        /// </summary>
        private readonly List<Delegate> subscribers = new List<Delegate>();

        protected void AddSubscriber(Delegate action)
        {
            lock (subscribers)
            {
                subscribers.Add(action);
            }
        }

        protected void RemoveSubscriber(Delegate action)
        {
            lock (subscribers)
            {
                subscribers.Remove(action);
            }
        }

        protected bool HasSubscriber(Delegate action)
        {
            lock (subscribers)
            {
                return subscribers.Contains(action);
            }
        }

        protected Delegate[] Subscribers()
        {
            lock (subscribers)
            {
                return subscribers.ToArray();
            }
        }
    }

    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Returns no SubscriptionToken and takes no thread option or filter, unlike Prism, so
        /// every subscriber runs on the publishing thread.
        /// </summary>
        public void Subscribe(Action action) => AddSubscriber(action);

        public void Unsubscribe(Action action) => RemoveSubscriber(action);

        public bool Contains(Action action) => HasSubscriber(action);

        public void Publish()
        {
            foreach (var action in Subscribers().Cast<Action>())
            {
                action();
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => AddSubscriber(action);

        public void Unsubscribe(Action<TPayload> action) => RemoveSubscriber(action);

        public bool Contains(Action<TPayload> action) => HasSubscriber(action);

        public void Publish(TPayload payload)
        {
            foreach (var action in Subscribers().Cast<Action<TPayload>>())
            {
                action(payload);
            }
        }
    }
}
