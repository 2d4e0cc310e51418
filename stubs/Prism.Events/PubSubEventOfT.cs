// Stand-in for Prism.Events.PubSubEvent<TPayload> of the Prism library.
using System;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload of type TPayload.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            return InternalSubscribe(payload => action((TPayload)payload));
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }
    }
}
