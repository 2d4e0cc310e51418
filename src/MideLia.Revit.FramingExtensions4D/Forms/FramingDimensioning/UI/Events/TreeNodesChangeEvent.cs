using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The nodes of the configuration tree were rebuilt, so the window binds them again.
    /// </summary>
    public class TreeNodesChangeEvent : PubSubEvent
    {
    }
}
