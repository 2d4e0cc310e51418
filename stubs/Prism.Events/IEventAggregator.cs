// Stand-in for Prism.Events.IEventAggregator of the Prism library.
namespace Prism.Events
{
    /// <summary>
    /// Hands out one event object per event type, so publishers and subscribers that don't know
    /// each other meet on it.
    /// </summary>
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
