using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;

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
        /// How the segment's left end meets the member beside the joined opening.
        /// </summary>
        public TwoElementsConnectionType LeftConnection { get; set; } = TwoElementsConnectionType.None;

        public TwoElementsConnectionType RightConnection { get; set; } = TwoElementsConnectionType.None;

        /// <summary>
        /// Distance from the segment's left end to the member it stops at.
        /// </summary>
        public double LeftDistanceToStop { get; set; }

        public double RightDistanceToStop { get; set; }

        /// <summary>
        /// How far the segment is lengthened past the opening side at its left end.
        /// </summary>
        public double LeftLengthened { get; set; }

        public double RightLengthened { get; set; }

        /// <summary>
        /// The same distances for the top support header over the segment.
        /// </summary>
        public double TopSupportHeaderLeftDistanceToStop { get; set; }

        public double TopSupportHeaderRightDistanceToStop { get; set; }

        public double TopSupportHeaderLeftLengthened { get; set; }

        public double TopSupportHeaderRightLengthened { get; set; }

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
