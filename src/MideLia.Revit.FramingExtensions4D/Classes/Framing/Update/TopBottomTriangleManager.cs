using System;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Joints;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.ViewModels.EndFraming.Joints;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Geometry;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Geometry.Comparers;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Trims the bottom and top plate beams at a triangular end of the wall frame so that each
    /// plate ends where it meets the plate of the opposite group. The work runs separately for the
    /// main plates, the bottom pad and the top cover.
    /// </summary>
    public class TopBottomTriangleManager
    {
        WallFramingManager _framingManager;

        /// <summary>
        /// This is read from the manager once in the constructor. Later calls use this reference,
        /// even if the manager's Frame is replaced afterwards.
        /// </summary>
        TotalFrame _frame;

        public TopBottomTriangleManager(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
            _frame = _framingManager.Frame;
        }

        /// <summary>
        /// Handles the left end and then the right end. Because both calls share one catch, an
        /// exception at the left end means the right end is never processed.
        /// </summary>
        public void FixTopBottomPlatesPositionsForTriangle()
        {
            try
            {
                FixTopBottomPlatesPositionsForTriangle(_frame.GetLeftEndFrameSegment());
                FixTopBottomPlatesPositionsForTriangle(_frame.GetRightEndFrameSegment());
            }
            catch { }
        }

        /// <summary>
        /// Does nothing unless the segment exists and reports itself as a triangle. Each of the
        /// three plate pairings below runs only when both of its segments are found.
        /// </summary>
        private void FixTopBottomPlatesPositionsForTriangle(EndFrameSegment endFrameSegment)
        {
            try
            {
                if (endFrameSegment != null)
                {
                    if (endFrameSegment.IsTriangle())
                    {
                        // The plane passes through the start of the end profile curve. Its normal
                        // is negated for the right end, so at each end endPlane.Normal.Negate()
                        // points away from the wall. At the left end that is the reverse of
                        // LeftToRight, and at the right end it is LeftToRight itself. That negated
                        // normal is passed on as the outside vector.
                        var endPlane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.LeftToRight, endFrameSegment.ProfileCurve.GetStartPoint());
                        if (endFrameSegment.Side == FrameSide.Right)
                        {
                            endPlane = PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), endFrameSegment.ProfileCurve.GetStartPoint());
                        }

                        var leftBottomSegment = _frame.BottomLeftProfileSegmentGroup;
                        var rightBottomSegment = _frame.BottomRightProfileSegmentGroup;
                        // The candidate is taken from both the left and the right bottom groups.
                        // The `as` cast gives null if the closest segment is not a bottom segment,
                        // and that skips the main pairing below.
                        var triangleBottomSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, leftBottomSegment.Segments, rightBottomSegment.Segments) as BottomProfileSegment;

                        var leftTopSegment = _frame.TopLeftProfileSegmentGroup;
                        var rightTopSegment = _frame.TopRightProfileSegmentGroup;
                        var triangleTopSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, leftTopSegment.Segments, rightTopSegment.Segments) as TopProfileSegment;

                        if (triangleBottomSegment != null && triangleTopSegment != null)
                        {
                            FixTopBottomPlatesPositionsForTriangle(triangleBottomSegment, triangleTopSegment, endPlane.Normal.Negate());
                        }

                        // Pairs the bottom pad with the main top plate but passes fixTop false, so
                        // only the pad beams are trimmed. It has its own try so that a failure
                        // here, for example a missing BottomPad, does not stop the top cover step.
                        try
                        {
                            var leftBottomSegment2 = _frame.BottomPad.LeftSegmentGroup;
                            var rightBottomSegment2 = _frame.BottomPad.RightSegmentGroup;
                            var triangleBottomSegment2 = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, leftBottomSegment2.Segments, rightBottomSegment2.Segments) as BottomProfileSegment;

                            if (triangleBottomSegment2 != null && triangleTopSegment != null)
                            {
                                FixTopBottomPlatesPositionsForTriangle(triangleBottomSegment2, triangleTopSegment, endPlane.Normal.Negate(), fixTop: false);
                            }
                        }
                        catch { }

                        // Mirrors the pad step. The top cover is paired with the main bottom
                        // plate, and with fixBottom false only the cover beams move.
                        try
                        {
                            var leftTopSegment2 = _frame.TopCover.LeftSegmentGroup;
                            var rightTopSegment2 = _frame.TopCover.RightSegmentGroup;
                            var triangleTopSegment2 = ProfileSegmentUtils.GetSegmentClosestToPlane(endPlane, leftTopSegment2.Segments, rightTopSegment2.Segments) as TopProfileSegment;

                            if (triangleBottomSegment != null && triangleTopSegment2 != null)
                            {
                                FixTopBottomPlatesPositionsForTriangle(triangleBottomSegment, triangleTopSegment2, endPlane.Normal.Negate(), fixBottom: false);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Works in three phases. It captures every beam's location line, then intersects every
        /// bottom line with every top line and records each hit on both beams. Last, it moves one
        /// endpoint of each beam to its outermost recorded intersection. All intersections come
        /// from the lines captured up front, so trimming the bottom beams does not change the
        /// points used for the top beams.
        /// </summary>
        public void FixTopBottomPlatesPositionsForTriangle(BottomProfileSegment bottomSegment, TopProfileSegment topSegment, XYZ outsideVector, bool fixTop = true, bool fixBottom = true)
        {
            try
            {
                var bottomBeams = bottomSegment.GetAllBeams(_framingManager.FrameHost.Document);
                var topBeams = topSegment.GetAllBeams(_framingManager.FrameHost.Document);

                var bottomList = bottomBeams.Select(x => new { Beam = x, Line = x.GetLocationCurveLineAsCopy(), Intersections = new List<Tuple<XYZ, Element>>() }).ToList();
                var topList = topBeams.Select(x => new { Beam = x, Line = x.GetLocationCurveLineAsCopy(), Intersections = new List<Tuple<XYZ, Element>>() }).ToList();

                var h = GLOBAL_STATE.FRAME_HOST_TYPE;
                // Each line is lengthened by this amount at both ends before intersecting. Plates
                // that stop just short of each other, or just past each other, still produce a
                // meeting point. The value is in Revit internal units, which are feet.
                const double LINE_BUFFER = 1;

                foreach (var t in bottomList)
                {
                    foreach (var t2 in topList)
                    {
                        var intersection = IntersectionUtils.GetCurvesIntersectionPoint(
                            t.Line.LengthenLine(LINE_BUFFER, LINE_BUFFER),
                            t2.Line.LengthenLine(LINE_BUFFER, LINE_BUFFER)
                            );
                        // A pair that does not meet adds nothing. A beam with no hits is left
                        // unchanged by the trimming loops.
                        if (intersection != null)
                        {
                            t.Intersections.Add(new Tuple<XYZ, Element>(intersection, t2.Beam));
                            t2.Intersections.Add(new Tuple<XYZ, Element>(intersection, t.Beam));
                        }
                    }
                }

                // Sorting a beam's intersections with this comparer and taking the last one picks
                // the point the comparer ranks highest along outsideVector. That is the
                // intersection furthest toward the outside of the wall.
                var comparer = new XYZ_ByDirectionComparer(outsideVector);

                if (fixBottom)
                {
                    foreach (var t in bottomList)
                    {
                        var closestIntersection = t.Intersections.OrderBy(x => x.Item1, comparer).LastOrDefault();
                        if (closestIntersection != null)
                        {
                            // The endpoint nearer the intersection is the one replaced, and the
                            // far endpoint stays fixed. For example, a line from (0,0,0) to
                            // (10,0,0) with its intersection at (-0.5,0,0) gives idx 0. The new
                            // line runs from (-0.5,0,0) to (10,0,0), so the beam grows by 0.5,
                            // which is within the lengthening buffer.
                            var idx = t.Line.GetCurveEndIndexCloserToPoint(closestIntersection.Item1);

                            if (t.Beam != null)
                            {
                                if (idx == 0)
                                {
                                    t.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(closestIntersection.Item1, t.Line.GetEndPoint(1)));
                                    // The meeting beam is recorded as the start join. If that
                                    // element is not a FamilyInstance, the cast passes null.
                                    t.Beam.SetStartData(closestIntersection.Item2 as FamilyInstance);
                                }
                                else
                                {
                                    t.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(t.Line.GetEndPoint(0), closestIntersection.Item1));
                                    t.Beam.SetEndData(closestIntersection.Item2 as FamilyInstance);
                                }
                            }
                        }
                    }
                }

                if (fixTop)
                {
                    foreach (var t in topList)
                    {                        
                        // This is the same selection and trimming as for the bottom beams, using
                        // the intersections that each top beam recorded with the bottom beams.
                        var closestIntersection = t.Intersections.OrderBy(x => x.Item1, comparer).LastOrDefault();
                        if (closestIntersection != null)
                        {
                            var idx = t.Line.GetCurveEndIndexCloserToPoint(closestIntersection.Item1);
                            if (t.Beam != null)
                            {
                                if (idx == 0)
                                {
                                    t.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(closestIntersection.Item1, t.Line.GetEndPoint(1)));
                                    t.Beam.SetStartData(closestIntersection.Item2 as FamilyInstance);
                                }
                                else
                                {
                                    t.Beam.SetLocationCurveCurve(LineUtils.NewLineBound(t.Line.GetEndPoint(0), closestIntersection.Item1));
                                    t.Beam.SetEndData(closestIntersection.Item2 as FamilyInstance);
                                }
                            }
                        }
                    }
                }
            }       
            catch { }

        }

    }

    /// <summary>
    /// A mutable holder for a plane's normal and origin. The values are stored as given, with no
    /// normalisation or null checks.
    /// </summary>
    public class PlannarFaceData
    {
        Transform _t;
        XYZ _normal;
        XYZ _origin;

        public XYZ Normal { get => _normal; set => _normal = value; }
        public XYZ Origin { get => _origin; set => _origin = value; }

        public PlannarFaceData(XYZ normal, XYZ origin) 
        {
            _normal = normal;
            _origin = origin;
        }
    }

    /// <summary>
    /// Holds two face planes, one for each side of an element. The constructor assigns them through
    /// the public setters without validation.
    /// </summary>
    public class TwoBoundingPlanesOfElement
    {
        PlannarFaceData _side1;
        PlannarFaceData _side2;

        public PlannarFaceData Side1 { get => _side1; set => _side1 = value; }
        public PlannarFaceData Side2 { get => _side2; set => _side2 = value; }

        public TwoBoundingPlanesOfElement(PlannarFaceData pfd1, PlannarFaceData pfd2)
        {
            Side1 = pfd1;
            Side2 = pfd2;
        }
    }
}
