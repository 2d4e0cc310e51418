using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    /// <summary>
    /// The rule the rule editor (MeasureRuleViewModel) is to show; the editor subscribes to it, but
    /// no window builds the editor, so nothing publishes it (README).
    /// </summary>
    public class MeasureRuleChangeEvent : PubSubEvent<MeasureRuleWrapper>
    {
    }
}
