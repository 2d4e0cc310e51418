// Stand-in for Prism.Events.EventBase of the Prism library.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    /// <summary>
    /// The subscriptions of one event: each a token and the action to call on publish. Actions
    /// are held strongly, until Unsubscribe.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<object>>> _subscriptions =
            new List<KeyValuePair<SubscriptionToken, Action<object>>>();
        private readonly object _sync = new object();

        protected SubscriptionToken InternalSubscribe(Action<object> action)
        {
            var token = new SubscriptionToken();
            lock (_sync)
            {
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<object>>(token, action));
            }
            return token;
        }

        /// <summary>
        /// Calls every subscriber, in the order they subscribed, with the payload. A subscriber
        /// added or removed while publishing takes effect from the next publish.
        /// </summary>
        protected void InternalPublish(object payload)
        {
            List<Action<object>> actions;
            lock (_sync)
            {
                actions = _subscriptions.Select(s => s.Value).ToList();
            }
            foreach (var action in actions)
            {
                action(payload);
            }
        }
    }
}
