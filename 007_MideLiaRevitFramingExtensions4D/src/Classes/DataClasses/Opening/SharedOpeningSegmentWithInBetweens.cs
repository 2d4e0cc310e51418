using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A sill or header segment of a joined opening with the openings it runs over and the
    /// in-between verticals (the joins of neighbouring openings) standing under or over it, from
    /// left to right.
    /// </summary>
    public class SharedOpeningSegmentWithInBetweens
    {
        public SharedBetweenOpenings<ProfileSegment> SharedSegment { get; set; }

        public List<InBetweenVerticalOpeningJoin> InBetweens { get; set; } = new List<InBetweenVerticalOpeningJoin>();

        /// <summary>
        /// The line of the segment as calculated for the join, running from left to right along
        /// the frame.
        /// </summary>
        public Line GetOriginalLine(FrameVectorBase fv)
        {
            Line line = SharedSegment.Segment.ProfileCurve.GetLine();
            if (fv?.LeftToRight != null && line.Direction.DotProduct(fv.LeftToRight) < 0)
            {
                return Line.CreateBound(line.GetEndPoint(1), line.GetEndPoint(0));
            }
            return line;
        }
    }
}
