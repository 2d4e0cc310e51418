/*
 * Three Prism events that carry no payload: path changed, some configurations found, and no
 * configurations found.
 */
using Prism.Events;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortMarkConfigurationsPathChangedEvent:PubSubEvent
    {
    }

    public class SortMarkConfigurationsSomeConfigurationsFoundEvent : PubSubEvent
    {
    }

    public class SortMarkConfigurationsNoneConfigurationsFoundEvent : PubSubEvent
    {
    }
}
