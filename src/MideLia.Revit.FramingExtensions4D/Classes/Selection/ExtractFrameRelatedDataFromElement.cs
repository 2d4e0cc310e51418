using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Finds, for a frame member (stud, plate, nogging, ...), the framed host it belongs to and the
    /// frame of the layer that holds it. A member knows its host through the stud data framing
    /// writes on it (StudInfo); an element without that data belongs to no frame.
    /// </summary>
    public static class ExtractFrameRelatedDataFromElement
    {
        /// <summary>
        /// The framed host of the member, or null when the element carries no stud data or its host
        /// is gone.
        /// </summary>
        public static FramingHost GetFramedHostObjectFromStud(this Element stud)
        {
            if (stud == null)
            {
                return null;
            }
            try
            {
                return StudInfo.GetStudInfoFromElement(stud)?.GetFrameHost(stud.Document);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The frame of host that has the member among its beams, or null.
        /// </summary>
        public static TotalFrame GetFrameOfStud(FramingHost host, Element stud)
        {
            if (host == null || stud == null)
            {
                return null;
            }
            try
            {
                return host.GetTotalFramesFromElement()
                    .FirstOrDefault(frame => frame.GetAllFrameBeams(host.Document).Any(beam => beam.Id == stud.Id));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The member's host with the one frame that holds the member; null when either is not
        /// found.
        /// </summary>
        public static WallAndFrames GetSingleWallAndFrameFromStud(Element stud)
        {
            var host = GetFramedHostObjectFromStud(stud);
            var frame = GetFrameOfStud(host, stud);
            return frame == null ? null : WallAndFrames.Get(host, frame);
        }
    }
}
