using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Finds, for a stud piece split by horizontal noggings, the original vertical segment the
    /// piece was split from.
    /// </summary>
    public static class VerticalFreeNoggingsFromHorSplitter
    {
        /// <summary>
        /// The segment (of <paramref name="segments"/>, or of the frame's studs when null) one of
        /// whose beams has the split piece with the UniqueId <paramref name="splitInstanceUid"/>.
        /// <paramref name="instanceId"/> is the UniqueId of another piece split from the same beam
        /// that is still in the document (a stud already produced from the original), or empty.
        /// Null when the UniqueId is no split piece.
        /// </summary>
        public static VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(TotalFrame frame,
            Document doc, string splitInstanceUid, out string instanceId, List<VerticalFrameSegment> segments)
        {
            instanceId = string.Empty;
            if (segments == null)
            {
                segments = frame.GetStudsSegments();
            }

            foreach (var segment in segments)
            {
                var framingBeams = segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams;
                if (framingBeams == null)
                {
                    continue;
                }
                foreach (var framingBeam in framingBeams)
                {
                    var pieces = framingBeam?.SplittedBeams;
                    if (pieces == null || !pieces.Any(x => x != null && x.UID == splitInstanceUid))
                    {
                        continue;
                    }

                    var produced = pieces.FirstOrDefault(x => x != null && x.UID != splitInstanceUid &&
                                                              !string.IsNullOrWhiteSpace(x.UID) &&
                                                              doc.GetElement(x.UID) != null);
                    if (produced != null)
                    {
                        instanceId = produced.UID;
                    }
                    return segment;
                }
            }
            return null;
        }
    }
}
