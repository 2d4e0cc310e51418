/*
 * Locates and reshapes profile segments relative to planes and side lines in a Revit document.
 * Nearest-segment searches scan a left list or group first and then a right one, comparing
 * end-point distances with a strict less-than, so earlier candidates win ties; UID and flag
 * lookups likewise return the first match, left before right. ShothenLenghenSegmentToPlane runs
 * ShothenLenghenSegmentToPlaneBase on a segment and then on its UnCutSegment, and the base method
 * uses GetCurvePointsOnPlane to find where each end meets the plane before rewriting the curve.
 * InitializeSegment and GetBeamsClosestToPlaneAndRemaining work on the FramingBeams list held by a
 * segment's ProfileCurve. Many methods swallow exceptions and return null, a partial result, or
 * leave the segment as it was.
 */
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class ProfileSegmentUtils
    {
        /// <summary>
        /// Measures how close a segment is by its nearer end point, taking the distance from each
        /// end to that end's projection on the plane. The smallest value over all segments picks
        /// the winner.
        /// </summary>
        public static ProfileSegment GetSegmentClosestToPlane<T>(Plane startPlane, List<T> leftSegments, List<T> rightSegments) where T : ProfileSegment
        {
            ProfileSegment result = null;
            try
            {
                // Starting at double.MaxValue lets any finite distance replace it. With both lists
                // empty the loops never run and null is returned.
                double minimumDistance = double.MaxValue;
                foreach (var segment in leftSegments)
                {
                    // Both ends are tested, and either can select the segment. Example: a start
                    // 3.0 from its projection and an end 0.5 from it score this segment at 0.5.
                    XYZ pntStartPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, segment.ProfileCurve.GetStartPoint());
                    XYZ pntEndPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, segment.ProfileCurve.GetEndPoint());

                    if (segment.ProfileCurve.GetStartPoint().DistanceTo(pntStartPlane) < minimumDistance)
                    {
                        minimumDistance = segment.ProfileCurve.GetStartPoint().DistanceTo(pntStartPlane);
                        result = segment;
                    }
                    if (segment.ProfileCurve.GetEndPoint().DistanceTo(pntEndPlane) < minimumDistance)
                    {
                        minimumDistance = segment.ProfileCurve.GetEndPoint().DistanceTo(pntEndPlane);
                        result = segment;
                    }
                }
                // Right segments are compared against the minimum left by the left list. A right
                // segment replaces a left one only when it is strictly closer, so an exact tie
                // keeps the left segment.
                foreach (var segment in rightSegments)
                {
                    XYZ pntStartPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, segment.ProfileCurve.GetStartPoint());
                    XYZ pntEndPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, segment.ProfileCurve.GetEndPoint());

                    if (segment.ProfileCurve.GetStartPoint().DistanceTo(pntStartPlane) < minimumDistance)
                    {
                        minimumDistance = segment.ProfileCurve.GetStartPoint().DistanceTo(pntStartPlane);
                        result = segment;
                    }
                    if (segment.ProfileCurve.GetEndPoint().DistanceTo(pntEndPlane) < minimumDistance)
                    {
                        minimumDistance = segment.ProfileCurve.GetEndPoint().DistanceTo(pntEndPlane);
                        result = segment;
                    }
                }
            }
            catch
            {
            }
            // An exception anywhere in the scan is swallowed, so the segment found before the
            // failure, or null, is returned.
            return result;
        }

        /// <summary>
        /// Finds the closest segment among uncutSegments alone by passing an empty right list. It
        /// keeps that segment only when LineProjectationOnLine of the normal segment's curve onto
        /// it is non-null. normalSegmentClosestToPlane is dereferenced outside any try, so it must
        /// be non-null whenever a candidate is found.
        /// </summary>
        public static ProfileSegment GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<T>(Plane startPlane, List<T> uncutSegments, T normalSegmentClosestToPlane) where T : ProfileSegment
        {
            var result = GetSegmentClosestToPlane(startPlane, uncutSegments, new List<T>());
            if (result != null)
            {
                bool pntStartPlane = ProjectionUtils.LineProjectationOnLine(normalSegmentClosestToPlane.ProfileCurve.GetCurve(), result.ProfileCurve.GetCurve()) != null ? true : false;
                if (!pntStartPlane)
                {
                    result = null;
                }
            }
            return result;
        }

        /// <summary>
        /// For each framing beam of the segment, and then of its UnCutSegment, collects the beam
        /// piece nearest the plane into the result and all other pieces into remaining.
        /// </summary>
        public static List<Element> GetBeamsClosestToPlaneAndRemaining(Plane startPlane, ProfileSegment segment, Document doc, out List<Element> remaining)
        {
            List<Element> result = new List<Element>();
            // remaining is assigned before the try, so the out parameter is set even when an
            // exception cuts the scan short.
            remaining = new List<Element>();
            try
            {
                foreach (var beam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams)
                {
                    // Each framing beam expands to a list of itself and its split pieces. The
                    // closest piece is chosen within that list only, so each framing beam adds at
                    // most one element to the result.
                    var beamSplitted = beam.GetBeamAndSplittedBeams(doc, true);
                    var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, beamSplitted);
                    if (closestBeam != null)
                    {
                        result.Add(closestBeam);
                        // Removing by Id keeps the closest piece out of remaining, so no piece
                        // lands in both lists. Example: pieces A, B and C with B closest give
                        // result B and remaining A and C.
                        beamSplitted.RemoveAll(x => x.Id == closestBeam.Id);
                        remaining.AddRange(beamSplitted);
                    }
                    else
                    {
                        // With no closest piece found, every piece of this beam counts as
                        // remaining.
                        remaining.AddRange(beamSplitted);
                    }
                }
                // The uncut segment's beams go through the same steps and are appended after the
                // segment's own, so both lists hold the segment's own pieces first.
                if (segment.UnCutSegment != null)
                {
                    foreach (var beam in segment.UnCutSegment?.ProfileCurve.FramingBeamsMngr.FramingBeams)
                    {
                        var beamSplitted = beam.GetBeamAndSplittedBeams(doc, true);
                        var closestBeam = DistanceToPlaneUtils.GetBeamClosestToPlane(startPlane, beamSplitted);
                        if (closestBeam != null)
                        {
                            result.Add(closestBeam);
                            beamSplitted.RemoveAll(x => x.Id == closestBeam.Id);
                            remaining.AddRange(beamSplitted);
                        }
                        else
                        {
                            remaining.AddRange(beamSplitted);
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns the bottom segment, from the left group and then the right group, whose nearer
        /// end lies closest to the side segment's line. Distance is measured from each end point to
        /// its projection onto that line.
        /// </summary>
        public static BottomProfileSegment FindClosestTo(EndFrameSegment sideSegment, LeftProfileSegmentGroup<BottomProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightProfileSegmentGroup)
        {
            BottomProfileSegment result = null;
            try
            {
                double minDist = double.MaxValue;
                // GetLine is called once, outside the per-segment try. If it fails, or a group or
                // its Segments list is null, the outer catch returns whatever was found so far.
                var curve = sideSegment.ProfileCurve.GetLine();
                foreach (var segment in topLeftProfileSegmentGroup.Segments)
                {
                    // The inner try lets a segment whose points or projections fail be skipped
                    // without ending the search.
                    try
                    {
                        var startPnt = segment.ProfileCurve.GetStartPoint();
                        var endPnt = segment.ProfileCurve.GetEndPoint();
                        var startPntProj = ProjectionUtils.GetPointProjected(curve, startPnt);
                        var endPntProj = ProjectionUtils.GetPointProjected(curve, endPnt);

                        double dist = startPntProj.DistanceTo(startPnt);
                        double dist2 = endPntProj.DistanceTo(endPnt);
                        // The start end is tested before the end end, and strict comparison keeps
                        // earlier finds on ties. Example: a left segment with ends 2.0 and 0.4
                        // from the line beats a right segment with ends 0.4 and 1.0, since 0.4 is
                        // not less than 0.4.
                        if (dist < minDist)
                        {
                            result = segment;
                            minDist = dist;
                        }
                        if (dist2 < minDist)
                        {
                            result = segment;
                            minDist = dist2;
                        }
                    }
                    catch
                    {

                    }
                }

                // Right-group segments compete against the minimum already set by the left group.
                foreach (var segment in topRightProfileSegmentGroup.Segments)
                {
                    try
                    {
                        var startPnt = segment.ProfileCurve.GetStartPoint();
                        var endPnt = segment.ProfileCurve.GetEndPoint();
                        var startPntProj = ProjectionUtils.GetPointProjected(curve, startPnt);
                        var endPntProj = ProjectionUtils.GetPointProjected(curve, endPnt);

                        double dist = startPntProj.DistanceTo(startPnt);
                        double dist2 = endPntProj.DistanceTo(endPnt);
                        if (dist < minDist)
                        {
                            result = segment;
                            minDist = dist;
                        }
                        if (dist2 < minDist)
                        {
                            result = segment;
                            minDist = dist2;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return result;
        }


        /// <summary>
        /// Performs the same search as the bottom-segment overload, for top segments, with the same
        /// tie and failure behaviour.
        /// </summary>
        public static TopProfileSegment FindClosestTo(EndFrameSegment sideSegment, LeftProfileSegmentGroup<TopProfileSegment> topLeftProfileSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightProfileSegmentGroup)
        {
            TopProfileSegment result = null;
            try
            {
                double minDist = double.MaxValue;
                var curve = sideSegment.ProfileCurve.GetLine();
                foreach (var segment in topLeftProfileSegmentGroup.Segments)
                {
                    try
                    {
                        var startPnt = segment.ProfileCurve.GetStartPoint();
                        var endPnt = segment.ProfileCurve.GetEndPoint();
                        var startPntProj = ProjectionUtils.GetPointProjected(curve, startPnt);
                        var endPntProj = ProjectionUtils.GetPointProjected(curve, endPnt);

                        double dist = startPntProj.DistanceTo(startPnt);
                        double dist2 = endPntProj.DistanceTo(endPnt);
                        if (dist < minDist)
                        {
                            result = segment;
                            minDist = dist;
                        }
                        if (dist2 < minDist)
                        {
                            result = segment;
                            minDist = dist2;
                        }
                    }
                    catch
                    {

                    }
                }

                // Right-group segments replace the left choice only when strictly closer.
                foreach (var segment in topRightProfileSegmentGroup.Segments)
                {
                    try
                    {
                        var startPnt = segment.ProfileCurve.GetStartPoint();
                        var endPnt = segment.ProfileCurve.GetEndPoint();
                        var startPntProj = ProjectionUtils.GetPointProjected(curve, startPnt);
                        var endPntProj = ProjectionUtils.GetPointProjected(curve, endPnt);

                        double dist = startPntProj.DistanceTo(startPnt);
                        double dist2 = endPntProj.DistanceTo(endPnt);
                        if (dist < minDist)
                        {
                            result = segment;
                            minDist = dist;
                        }
                        if (dist2 < minDist)
                        {
                            result = segment;
                            minDist = dist2;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Looks up a top segment by UID. A null or whitespace UID returns null without searching.
        /// The right group is searched only when the left has no match, so a UID present in both
        /// groups resolves to the left segment.
        /// </summary>
        public static TopProfileSegment Find(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string sementUid)
        {
            TopProfileSegment result = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(sementUid))
                {
                    result = FindLeft(topLeftSegmentGroup, sementUid);
                    if (result == null)
                    {
                        result = FindRight(topRightSegmentGroup, sementUid);
                    }
                }

            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Returns the first segment whose UID equals the string by ordinal comparison. It returns
        /// null when the group or its Segments list is null or nothing matches. There is no try
        /// here, so null handling comes only from these checks.
        /// </summary>
        public static TopProfileSegment FindRight(RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, string sementUid)
        {
            TopProfileSegment result = null;
            if (topRightSegmentGroup != null && topRightSegmentGroup.Segments != null)
            {
                result = topRightSegmentGroup.Segments.Find(x => x.UID == sementUid);
            }

            return result;
        }

        /// <summary>
        /// Mirrors FindRight for the left group, with the same null checks and first-match rule.
        /// </summary>
        public static TopProfileSegment FindLeft(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            TopProfileSegment result = null;
            if (topLeftSegmentGroup != null && topLeftSegmentGroup.Segments != null)
            {
                result = topLeftSegmentGroup.Segments.Find(x => x.UID == sementUid);
            }

            return result;
        }

        /// <summary>
        /// Looks up a bottom segment by UID, with the same whitespace check and left-before-right
        /// order as the top-segment Find.
        /// </summary>
        public static BottomProfileSegment Find(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string sementUid)
        {
            BottomProfileSegment result = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(sementUid))
                {
                    result = FindLeft(topLeftSegmentGroup, sementUid);
                    if (result == null)
                    {
                        result = FindRight(topRightSegmentGroup, sementUid);
                    }
                }
            }
            catch
            {
            }

            return result;
        }
        /// <summary>
        /// Returns the first right-group match or null, with no exception handling.
        /// </summary>
        public static BottomProfileSegment FindRight(RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, string sementUid)
        {
            BottomProfileSegment result = null;
            if (topRightSegmentGroup != null && topRightSegmentGroup.Segments != null)
            {
                result = topRightSegmentGroup.Segments.Find(x => x.UID == sementUid);
            }

            return result;
        }

        /// <summary>
        /// Returns the first left-group match or null, with no exception handling.
        /// </summary>
        public static BottomProfileSegment FindLeft(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup, string sementUid)
        {
            BottomProfileSegment result = null;
            if (topLeftSegmentGroup != null && topLeftSegmentGroup.Segments != null)
            {
                result = topLeftSegmentGroup.Segments.Find(x => x.UID == sementUid);
            }

            return result;
        }


        /// <summary>
        /// Returns the first segment with PlaceUncutSegment set, searching left before right. A
        /// null group is skipped. A group whose Segments list is null throws inside the try and
        /// yields null, without the right group being searched if the left one threw.
        /// </summary>
        internal static BottomProfileSegment GetSegmentWithUncutedSegment(LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup, RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup)
        {
            try
            {
                BottomProfileSegment result = null;
                if (leftSegmentGroup != null)
                {
                    result = leftSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                }
                if (result == null && rightSegmentGroup != null)
                {
                    result = rightSegmentGroup.Segments.Find(x => x.PlaceUncutSegment);
                }
                return result;
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Brings the segment's FramingBeams list to neededCount entries. A null list becomes an
        /// empty one, surplus beams are removed from the document and then from the list, and
        /// missing slots are filled by calling createDefaultBeam with each missing index.
        /// </summary>
        public static void InitializeSegment(ProfileSegment segment, int neededCount, Document doc, Action<ProfileSegment, int> createDefaultBeam)
        {
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams == null)
            {
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<DataClasses.FramingBeam>();
            }
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count > neededCount)
            {
                // RemoveAll(doc) runs on each surplus beam before RemoveRange, while the entries
                // are still in the list; the reverse order would leave nothing to call it on.
                // Example: 5 beams with neededCount 3 calls RemoveAll on indices 3 and 4, then
                // RemoveRange(3, 2).
                for (int i = neededCount; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i].RemoveAll(doc);
                }
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams.RemoveRange(neededCount, (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - neededCount));
            }
            else if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count < neededCount)
            {
                // The start index is read once from the current count, so the loop runs
                // neededCount minus that count times whether or not createDefaultBeam appends to
                // the list. Example: 2 beams with neededCount 5 calls it with 2, 3 and 4.
                for (int i = segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i < neededCount; i++)
                {
                    createDefaultBeam(segment, i);
                }
            }

        }

        /// <summary>
        /// Applies the same trim or extension to the segment and then, with identical arguments, to
        /// its UnCutSegment, so both curves are brought to the same plane.
        /// </summary>
        public static void ShothenLenghenSegmentToPlane(Plane startPlane, ProfileSegment segment, bool bothEnds, bool shorthenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
        {
            ShothenLenghenSegmentToPlaneBase(startPlane,segment,bothEnds,shorthenCloserPointExactly,onSegmentLengthenedToPlane,setLengthenPlaneByStartPlane);
            if(segment.UnCutSegment != null)
            {
                ShothenLenghenSegmentToPlaneBase(startPlane, segment.UnCutSegment, bothEnds, shorthenCloserPointExactly, onSegmentLengthenedToPlane, setLengthenPlaneByStartPlane);
            }
        }

        /// <summary>
        /// Moves one or both ends of the segment's curve onto the plane, shortening or lengthening
        /// it. Arcs are stretched along their circle by signed distances, and lines are rebuilt
        /// between the new points. An exception stops the work, and nothing after the failing step
        /// is applied.
        /// </summary>
        public static void ShothenLenghenSegmentToPlaneBase(Plane startPlane, ProfileSegment segment, bool bothEnds, bool shorthenCloserPointExactly = false, Action<ProfileSegment, bool> onSegmentLengthenedToPlane = null, bool setLengthenPlaneByStartPlane = false)
        {
            try
            {
                var curve = segment.ProfileCurve.GetCurve();
                bool isArc = (curve is Arc);
                var lineStartPoint = segment.ProfileCurve.GetStartPoint();
                var lineEndPoint = segment.ProfileCurve.GetEndPoint();
                // For arcs, the plane points can come back null. The DistanceTo calls below then
                // throw, and the catch leaves the segment unchanged.
                GetCurvePointsOnPlane(out XYZ lineStartOnPlane, startPlane, curve, lineStartPoint, isArc, lineEndPoint, out XYZ lineEndOnPlane);
                
                var startDist = lineStartOnPlane.DistanceTo(lineStartPoint);
                var endDist = lineEndOnPlane.DistanceTo(lineEndPoint);
                // By default the end nearer the plane is the one moved. On equal distances the end
                // point, not the start, is chosen.
                bool isStart = startDist < endDist;
                // For bottom segments, unless shorthenCloserPointExactly is set, the side is
                // chosen by direction instead. An end whose move to its plane point has a positive
                // dot product with the plane normal is preferred, start first. Example: a start
                // dot of 0.3 and an end dot of -0.2 select the start even when the end is nearer.
                // If neither dot is positive, the distance rule stands.
                if (segment is BottomProfileSegment && !shorthenCloserPointExactly)
                {
                    var startVector = VectorUtils.GetVector(lineStartPoint, lineStartOnPlane);
                    var endVector = VectorUtils.GetVector(lineEndPoint, lineEndOnPlane);
                    bool isStart2 = startVector.DotProduct(startPlane.Normal) > 0;
                    bool isEnd2 = endVector.DotProduct(startPlane.Normal) > 0;
                    if (isStart2 || isEnd2)
                    {
                        isStart = isStart2;
                    }
                }

                // With bothEnds, both points move to the plane, and isStart only decides the
                // callback argument and which lengthen record is written.
                if (!bothEnds)
                {
                    if (isStart)
                    {
                        lineStartPoint = lineStartOnPlane;
                    }
                    else
                    {
                        lineEndPoint = lineEndOnPlane;
                    }
                }
                else
                {
                    lineStartPoint = lineStartOnPlane;
                    lineEndPoint = lineEndOnPlane;
                }


                if (isArc)
                {

                    // Arc ends are read at normalized parameters 0 and 1. Each distance is then
                    // signed against an outward tangent: the start tangent negated, the end
                    // tangent as is. A move that IsVectorPointingToSide does not report as along
                    // that tangent is negated before going to CurveUtils.LenthenCurve.
                    var curveFirst = CurveUtils.GetEndPoint(curve, 0);
                    var curveLast = CurveUtils.GetEndPoint(curve, 1);
                    var dist1 = PointUtils.GetDistance(lineStartPoint, curveFirst);
                    var dist2 = PointUtils.GetDistance(lineEndPoint, curveLast);
                    var curveVector = curve.GetVectorOfCurve();
                    curveVector = curve.ComputeDerivatives(0, true).BasisX.Normalize().Negate();
                    if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(curveFirst, lineStartPoint), curveVector))
                    {
                        dist1 = -dist1;
                    }
                    curveVector = curve.ComputeDerivatives(1, true).BasisX.Normalize();
                    if (!VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(curveLast, lineEndPoint), curveVector))
                    {
                        dist2 = -dist2;
                    }


                    // This branch only replaces the curve. The callback, the LeftLengthen and
                    // RightLengthen records and Length are handled only in the line branch.
                    segment.ProfileCurve.SetCurve(
                            CurveUtils.LenthenCurve(curve
                            , dist1
                            , dist2
                            )
                        );
                }
                else
                {
                    // The new line is turned to run in the original curve's direction, so start
                    // and end keep their meaning. If that does not yield a Line, a minimal-length
                    // line from the new start along the original direction is used instead.
                    var line = LineUtils.NewLineBound(lineStartPoint, lineEndPoint);
                    line = line.MakeCurveGoDirection(curve.GetVectorOfCurve()) as Line;
                    if (line == null)
                    {
                        line = LineUtils.GetLineOfMinimalLength(null, lineStartPoint, curve.GetVectorOfCurve());
                    }
                    segment.ProfileCurve.SetCurve(line);

                    // A supplied callback takes precedence over the record. The record is written
                    // only when no callback is given and setLengthenPlaneByStartPlane is true:
                    // LeftLengthen when the start end moved, RightLengthen otherwise.
                    if (onSegmentLengthenedToPlane != null)
                    {
                        onSegmentLengthenedToPlane.Invoke(segment, isStart);
                    }
                    if (onSegmentLengthenedToPlane == null && setLengthenPlaneByStartPlane)
                    {
                        if (isStart)
                        {
                            segment.LeftLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                        }
                        else
                        {
                            segment.RightLengthen = new EndLengthen(startPlane, EndLengthenType.ExternallyLengthenedByOtherElements);
                        }
                    }
                    // Length is refreshed from the rebuilt curve so it matches the new geometry.
                    segment.Length = segment.ProfileCurve.GetLength();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Finds, for each end, where the curve meets the plane, passing that end as the reference
        /// point to CurvePlaneIntersection. For lines, PointProjectionOnPlane is used when the
        /// intersection throws or returns null, so both outputs are set. Arcs get no such fallback
        /// and may return null, and their exceptions reach the caller.
        /// </summary>
        public static void GetCurvePointsOnPlane(out XYZ lineStartOnPlane, Plane startPlane, Curve curve, XYZ lineStartPoint, bool isArc, XYZ lineEndPoint, out XYZ lineEndOnPlane)
        {
            // Both out values start as null so the compiler sees them assigned on every path.
            lineStartOnPlane = null;
            lineEndOnPlane = null;
            if (!isArc)
            {
                try
                {
                    lineStartOnPlane = IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineStartPoint);
                }
                catch
                {

                }
                if (lineStartOnPlane == null)
                {
                    lineStartOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineStartPoint);
                }
            }
            else
            {
                // The arc is cloned and made unbound, so the intersection is sought on the full
                // circle beyond the arc's ends without altering the segment's own curve.
                var arcCurveClone = curve.Clone();
                arcCurveClone.MakeUnbound();
                lineStartOnPlane = IntersectionUtils.CurvePlaneIntersection(arcCurveClone, startPlane, lineStartPoint);
            }
            if (!isArc)
            {
                try
                {
                    lineEndOnPlane = IntersectionUtils.CurvePlaneIntersection(curve, startPlane, lineEndPoint);
                }
                catch
                {

                }
                if (lineEndOnPlane == null)
                {
                    lineEndOnPlane = ProjectionUtils.PointProjectionOnPlane(startPlane, lineEndPoint);
                }
            }
            else
            {
                // The end point gets its own unbound clone and intersection, again with no
                // fallback if nothing is found.
                var arcCurveClone = curve.Clone();
                arcCurveClone.MakeUnbound();
                lineEndOnPlane = IntersectionUtils.CurvePlaneIntersection(arcCurveClone, startPlane, lineEndPoint);
            }
        }
    }
}
