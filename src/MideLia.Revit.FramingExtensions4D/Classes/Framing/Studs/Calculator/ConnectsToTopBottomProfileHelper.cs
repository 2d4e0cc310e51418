/*
 * Matches a point, such as a stud end, to one of the frame's top or bottom plate segments by
 * projecting it onto each segment's profile curve. GetFromFrame merges the left and right segment
 * groups into one top list and one bottom list, and each lookup searches only one of them through
 * Find. The distance limit is state shared by every lookup: it is set at construction, can be
 * changed by SetTolerance, and is never below 1e-3.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Finds the top or bottom plate segment a vertical member's end meets: the segment whose
    /// profile curve passes nearest the end, within the tolerance.
    /// </summary>
    public class ConnectsToTopBottomProfileHelper
    {
        /// <summary>
        /// The floor for the distance limit; zero or any smaller value is raised to it.
        /// </summary>
        private const double DefaultTolerance = 1e-3;

        private readonly List<ProfileSegment> _topSegments;
        private readonly List<ProfileSegment> _bottomSegments;
        private double _tolerance;

        private ConnectsToTopBottomProfileHelper(List<ProfileSegment> topSegments, List<ProfileSegment> bottomSegments, double tolerance)
        {
            _topSegments = topSegments;
            _bottomSegments = bottomSegments;
            // A limit of 0 or 0.0005 becomes 0.001, while 0.01 is kept.
            _tolerance = tolerance > DefaultTolerance ? tolerance : DefaultTolerance;
        }

        /// <summary>
        /// The helper for the frame's plate segments; ends farther than the distance (a small
        /// tolerance when 0) from every segment meet none.
        /// </summary>
        public static ConnectsToTopBottomProfileHelper GetFromFrame(TotalFrame frame, double maxAllowedDistance = 0)
        {
            var top = new List<ProfileSegment>();
            var bottom = new List<ProfileSegment>();
            // Missing groups or segment lists are skipped, so a null frame or a frame without
            // plates gives empty lists and every lookup returns null.
            if (frame?.TopLeftProfileSegmentGroup?.Segments != null) top.AddRange(frame.TopLeftProfileSegmentGroup.Segments);
            if (frame?.TopRightProfileSegmentGroup?.Segments != null) top.AddRange(frame.TopRightProfileSegmentGroup.Segments);
            if (frame?.BottomLeftProfileSegmentGroup?.Segments != null) bottom.AddRange(frame.BottomLeftProfileSegmentGroup.Segments);
            if (frame?.BottomRightProfileSegmentGroup?.Segments != null) bottom.AddRange(frame.BottomRightProfileSegmentGroup.Segments);
            return new ConnectsToTopBottomProfileHelper(top, bottom, maxAllowedDistance);
        }

        public void SetTolerance(double tolerance)
        {
            // Same clamp as in the constructor; it changes the result of every later lookup.
            _tolerance = tolerance > DefaultTolerance ? tolerance : DefaultTolerance;
        }

        public string GetConnectedTopSegmentUid(XYZ point)
        {
            // The nearest point is discarded; only the UID is returned.
            return GetConnectedTopSegmentUid(point, out _);
        }

        /// <summary>
        /// The UID of the top plate segment the point meets, with the nearest point on it (null
        /// and null when it meets none).
        /// </summary>
        public string GetConnectedTopSegmentUid(XYZ point, out XYZ pointOnSegment)
        {
            return Find(_topSegments, point, out pointOnSegment);
        }

        public string GetConnectedBottomSegmentUid(XYZ point)
        {
            return GetConnectedBottomSegmentUid(point, out _);
        }

        public string GetConnectedBottomSegmentUid(XYZ point, out XYZ pointOnSegment)
        {
            return Find(_bottomSegments, point, out pointOnSegment);
        }

        private string Find(List<ProfileSegment> segments, XYZ point, out XYZ pointOnSegment)
        {
            // Set first so that every early return leaves it null.
            pointOnSegment = null;
            if (point == null)
            {
                return null;
            }
            ProfileSegment best = null;
            double bestDistance = double.MaxValue;
            // Segments without a profile curve are skipped instead of stopping the search.
            foreach (ProfileSegment segment in segments.Where(x => x?.ProfileCurve?.GetCurve() != null))
            {
                IntersectionResult projection = segment.ProfileCurve.GetCurve().Project(point);
                // A failed projection is ignored, and the strict comparison keeps the earlier
                // segment when two are equally near.
                if (projection != null && projection.Distance < bestDistance)
                {
                    bestDistance = projection.Distance;
                    best = segment;
                    pointOnSegment = projection.XYZPoint;
                }
            }
            // With a limit of 0.001, a nearest distance of 0.002 returns null and clears the point
            // found in the loop; an empty list also ends here.
            if (best == null || bestDistance > _tolerance)
            {
                pointOnSegment = null;
                return null;
            }
            return best.UID;
        }
    }
}
