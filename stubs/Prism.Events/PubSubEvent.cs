// Stand-in for Prism.Events.PubSubEvent (the event without payload) of the Prism library.
using System;

namespace Prism.Events
{
    /// <summary>
    /// An event without payload.
    /// </summary>
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            return InternalSubscribe(payload => action());
        }

        public virtual void Publish()
        {
            InternalPublish(null);
        }
    }
}
