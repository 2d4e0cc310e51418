/*
 * Declares two payload-free Prism events, so subscribers receive only a notification and no data.
 */
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfgurationViewCurrentCategoryChangedEvent
        : PubSubEvent { }


    public class SmartDetailsConfigurationGroupChangedEvent
       : PubSubEvent { }
}
