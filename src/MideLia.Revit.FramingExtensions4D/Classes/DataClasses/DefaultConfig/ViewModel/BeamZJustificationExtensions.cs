/*
 * Maps a framing setting's z justification onto the host API's ZJustification through one switch:
 * Top, Center and Bottom map by name.
 */
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public static class BeamZJustificationExtensions
    {
        /// <summary>
        /// The host's z justification of a beam for the setting.
        /// </summary>
        public static ZJustification GetRevitZJustification(this BeamZJustification justification)
        {
            switch (justification)
            {
                case BeamZJustification.Top:
                    return ZJustification.Top;
                case BeamZJustification.Center:
                    return ZJustification.Center;
                case BeamZJustification.Bottom:
                    return ZJustification.Bottom;
                // Any other value, including one outside the named members, gives Origin.
                default:
                    return ZJustification.Origin;
            }
        }
    }
}
