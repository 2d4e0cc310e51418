// Stand-in for Prism.Events.SubscriptionToken of the Prism library.
using System;

namespace Prism.Events
{
    /// <summary>
    /// Names one subscription, so it can be ended with Unsubscribe.
    /// </summary>
    public sealed class SubscriptionToken : IEquatable<SubscriptionToken>
    {
        private readonly Guid _id = Guid.NewGuid();

        public bool Equals(SubscriptionToken other)
        {
            return other != null && other._id == _id;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as SubscriptionToken);
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }
    }
}
