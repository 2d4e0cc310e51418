using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A segment along the top (header) or bottom (sill) of an opening, on which the header or
    /// sill members are placed.
    /// </summary>
    [XmlInclude(typeof(TopFrameOpeningSegment))]
    [XmlInclude(typeof(BottomFrameOpeningSegment))]
    public class FrameOpeningSegment : ProfileSegment
    {
        public FrameOpeningSegment()
        {
        }
    }
}
