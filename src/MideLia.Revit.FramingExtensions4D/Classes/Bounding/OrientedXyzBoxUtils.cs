using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// Oriented boxes of a frame's zones (openings, wall ends, T joins, ridges) in the frame's
    /// directions, and the tests of member lines against such boxes.
    /// </summary>
    public static class OrientedXyzBoxUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>Height of the boxes of zones that reach through the whole frame.</summary>
        private const double FullHeight = 1000;

        #region intersections

        /// <summary>True when the curve passes through (or, with includeOnEdge, touches) one of the boxes.</summary>
        public static bool IsLineIntersectingBoxes(this Curve curve, List<OrientedXYZBox> boxes, bool includeOnEdge)
        {
            if (curve == null || boxes == null)
            {
                return false;
            }
            return boxes.Any(box => box != null && IsCurveIntersectingBox(box, curve, includeOnEdge));
        }

        /// <summary>
        /// True when the member line or one of its four edge lines passes through the box.
        /// </summary>
        public static bool IsIntersectingBox(OrientedXYZBox box, Line line, Line line1, Line line2, Line line3, Line line4,
            bool includeOnEdge)
        {
            if (box == null)
            {
                return false;
            }
            return new[] { line, line1, line2, line3, line4 }.Any(x => x != null && IsCurveIntersectingBox(box, x, includeOnEdge));
        }

        /// <summary>
        /// The four long edges of a member of the symbol placed along the line with the given
        /// facing: b across the facing direction's axis, h across the side.
        /// </summary>
        public static void GetBeamLines(Line line, FamilySymbol fs, XYZ desiredFacingOrientation,
            out Line line1, out Line line2, out Line line3, out Line line4)
        {
            line1 = line2 = line3 = line4 = null;
            if (line == null || desiredFacingOrientation == null)
            {
                return;
            }
            double b = fs != null ? fs.GetB() : 0;
            double h = fs != null ? fs.GetH() : 0;
            XYZ facing = desiredFacingOrientation.Normalize();
            XYZ side = line.Direction.CrossProduct(facing);
            if (side.IsZeroLength())
            {
                return;
            }
            side = side.Normalize();

            line1 = Offset(line, facing * (b / 2) + side * (h / 2));
            line2 = Offset(line, facing * (b / 2) - side * (h / 2));
            line3 = Offset(line, facing.Negate() * (b / 2) + side * (h / 2));
            line4 = Offset(line, facing.Negate() * (b / 2) - side * (h / 2));
        }

        private static Line Offset(Line line, XYZ by)
        {
            try
            {
                return Line.CreateBound(line.GetEndPoint(0) + by, line.GetEndPoint(1) + by);
            }
            catch
            {
                return null;
            }
        }

        private static bool IsCurveIntersectingBox(OrientedXYZBox box, Curve curve, bool includeOnEdge)
        {
            IList<XYZ> points;
            try
            {
                points = curve is Line ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();
            }
            catch
            {
                return false;
            }
            for (int i = 0; i < points.Count - 1; i++)
            {
                if (IsSegmentIntersectingBox(box, points[i], points[i + 1], includeOnEdge))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Where a ray from the origin along the direction first enters the box (the origin itself
        /// when it lies in the box); null when the ray misses it.
        /// </summary>
        public static XYZ GetRayEntryPoint(OrientedXYZBox box, XYZ origin, XYZ direction, bool includeOnEdge = true)
        {
            if (box == null || origin == null || direction == null || direction.IsZeroLength())
            {
                return null;
            }
            XYZ dir = direction.Normalize();
            if (!ClipToBox(box, origin, (axis, s) => dir.DotProduct(axis), double.MaxValue, includeOnEdge, out double t0))
            {
                return null;
            }
            return origin + dir * t0;
        }

        /// <summary>Slab test of the segment against the box in the box's own axes.</summary>
        private static bool IsSegmentIntersectingBox(OrientedXYZBox box, XYZ start, XYZ end, bool includeOnEdge)
        {
            return ClipToBox(box, start, (axis, s) => end.DotProduct(axis) - s, 1, includeOnEdge, out _);
        }

        /// <summary>
        /// Slab test in the box's own axes of the points start + t * direction for t from 0 to
        /// tMax; rate gives the direction's component along an axis from the axis and the start's
        /// component s. True when some of them lie in the box; t0 is the first of them.
        /// </summary>
        private static bool ClipToBox(OrientedXYZBox box, XYZ start, Func<XYZ, double, double> rate, double tMax,
            bool includeOnEdge, out double t0)
        {
            box.GetBoxPointsTransformed(out XYZ min, out XYZ max);
            // On-edge contact counts only when asked for; otherwise the box is shrunk a little.
            double grow = includeOnEdge ? Tolerance : -Tolerance;
            XYZ[] axes = { box.XAxis, box.YAxis, box.ZAxis };
            double[] mins = { min.X - grow, min.Y - grow, min.Z - grow };
            double[] maxs = { max.X + grow, max.Y + grow, max.Z + grow };

            t0 = 0;
            double t1 = tMax;
            for (int i = 0; i < 3; i++)
            {
                double s = start.DotProduct(axes[i]);
                double d = rate(axes[i], s);
                if (Math.Abs(d) < 1e-12)
                {
                    if (s < mins[i] || s > maxs[i])
                    {
                        return false;
                    }
                    continue;
                }
                double ta = (mins[i] - s) / d;
                double tb = (maxs[i] - s) / d;
                if (ta > tb)
                {
                    double swap = ta;
                    ta = tb;
                    tb = swap;
                }
                t0 = Math.Max(t0, ta);
                t1 = Math.Min(t1, tb);
                if (t0 > t1)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region boxes of the frame's zones

        /// <summary>
        /// The boxes of the frame's openings in the frame's layer: with their real height (header
        /// and sill included) and/or real width (kings and trimmers included) when asked, widened by
        /// the tolerance when asked, and tagged with their opening when tagWithOpening is set.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(TotalFrame frame, Document doc, bool calculateRealBoxHeight,
            bool calculateRealBoxWidth, bool addWidthTolerance, bool tagWithOpening)
        {
            var result = new List<OrientedXYZBox>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || frame.FrameOpenings == null)
            {
                return result;
            }
            double width = GetLayerWidth(frame);
            foreach (FrameOpening opening in frame.FrameOpenings)
            {
                if (opening == null)
                {
                    continue;
                }
                try
                {
                    var box = opening.GetOpeningBox(frame, doc, fv.LeftToRight, width, fv.Normal, fv.BottomToTop,
                        calculateRealBoxHeight, calculateRealBoxWidth, addWidthTolerance);
                    if (box == null)
                    {
                        continue;
                    }
                    if (tagWithOpening)
                    {
                        box.OpeningUID = opening.OpeningInfo?.OpeningUID;
                        box.Tag = "OPENING";
                    }
                    result.Add(box);
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// One box per frame opening around the members standing in it (kings, trimmers, headers,
        /// sills, cripples), in the frame's directions. With useBoundingBoxes the members' model
        /// bounding boxes are used instead of their section outlines.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetBoxesFromElements(TotalFrame frame, Document doc,
            double layerWidth, bool useBoundingBoxes = false)
        {
            var result = new List<OrientedBoundingBoxFromElements>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || frame.FrameOpenings == null)
            {
                return result;
            }
            foreach (FrameOpening opening in frame.FrameOpenings)
            {
                if (opening == null)
                {
                    continue;
                }
                try
                {
                    var members = new List<FamilyInstance>();
                    members.AddRange(opening.GetLeftKingAndTrimmers(doc));
                    members.AddRange(opening.GetRightKingAndTrimmers(doc));
                    members.AddRange(opening.GetBeamsForCopingTopBottomTimmerAndCripple(doc));
                    var box = new OrientedBoundingBoxFromElements(fv.LeftToRight, fv.BottomToTop, fv.Normal);
                    box.Add(members.Where(x => x != null).GroupBy(x => x.Id.IntegerValue).Select(x => x.First()), useBoundingBoxes);
                    if (!box.IsEmpty)
                    {
                        result.Add(box);
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Boxes over the ridge studs of the frame's top profile nodes, so that common studs keep
        /// out of them.
        /// </summary>
        public static List<OrientedXYZBox> GetRidgeBoxes(Document doc, List<TopProfileNode> topProfileNodes, XYZ startToEndDirection,
            XYZ normal, FramingHost frameHost)
        {
            var result = new List<OrientedXYZBox>();
            if (topProfileNodes == null || startToEndDirection == null || normal == null)
            {
                return result;
            }
            double width = frameHost?.ParentHost is Wall wall ? wall.Width : 0;
            foreach (var node in topProfileNodes)
            {
                try
                {
                    var beams = node?.Ridge?.GetAllBeams(doc);
                    var box = BoxAroundBeams(beams, startToEndDirection, normal, width);
                    if (box != null)
                    {
                        box.Tag = "RIDGE";
                        result.Add(box);
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Boxes over the wall's end members (the frame end segments), full height, so that common
        /// studs are not placed on top of them.
        /// </summary>
        public static List<OrientedXYZBox> GetWallEndBoxes(Document doc, Wall wall, List<EndFrameSegment> sideSegments,
            TotalFrame frame, object frameHostProfile)
        {
            var result = new List<OrientedXYZBox>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || sideSegments == null)
            {
                return result;
            }
            double width = wall != null ? wall.Width : GetLayerWidth(frame);
            foreach (var segment in sideSegments.Where(x => x != null))
            {
                try
                {
                    var box = BoxAroundBeams(segment.GetAllBeams(doc), fv.LeftToRight, fv.Normal, width, fv.BottomToTop);
                    if (box != null)
                    {
                        box.Tag = "WALL_END";
                        result.Add(box);
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        /// <summary>
        /// Boxes over the T joins of the frame: the width of each joining wall around the join's
        /// centre line, full height; plus a gap box (IsGap) where the join splits the layer.
        /// </summary>
        public static List<OrientedXYZBox> GetTJoinBoxes(Document doc, Wall wall, TJoinManager tJoinsManager,
            TotalFrame frame, double layerWidth)
        {
            var result = new List<OrientedXYZBox>();
            var fv = frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null || tJoinsManager?.TJoins == null)
            {
                return result;
            }
            foreach (var tJoin in tJoinsManager.TJoins.Where(x => x != null))
            {
                try
                {
                    Curve center = tJoin.CenterSegment?.ProfileCurve?.GetCurve();
                    if (center != null)
                    {
                        double joinWidth = tJoin.GetWidth(doc);
                        var points = new List<XYZ>();
                        AddSectionCorners(points, center, fv.LeftToRight, joinWidth, fv.Normal, layerWidth);
                        var box = MakeBox(points, fv.LeftToRight, fv.Normal, fv.BottomToTop);
                        if (box != null)
                        {
                            box.Tag = "TJOIN";
                            result.Add(box);
                        }
                    }
                    if (tJoin.LayerGap != null)
                    {
                        result.Add(SplitPlateUtilities.GetGapBox(fv.Normal, fv.LeftToRight, tJoin.LayerGap));
                    }
                }
                catch
                {
                }
            }
            return result;
        }

        #endregion

        #region box building

        private static double GetLayerWidth(TotalFrame frame)
        {
            try
            {
                return frame.GetCurrentLayerWidth();
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The box around the members' section outlines (b across the frame, the given depth
        /// through it); when up is given the box reaches through the whole frame height.
        /// </summary>
        private static OrientedXYZBox BoxAroundBeams(IEnumerable<FamilyInstance> beams, XYZ leftToRight, XYZ normal, double depth, XYZ up = null)
        {
            var points = new List<XYZ>();
            foreach (var beam in beams ?? Enumerable.Empty<FamilyInstance>())
            {
                if (!((beam?.Location as LocationCurve)?.Curve is Curve curve))
                {
                    continue;
                }
                AddSectionCorners(points, curve, leftToRight.Normalize(), beam.GetB(), normal.Normalize(), depth);
            }
            return MakeBox(points, leftToRight, normal, up);
        }

        /// <summary>
        /// Adds the corners of a width by depth section at both ends of the curve: width along
        /// across, depth along through, centred on the curve.
        /// </summary>
        private static void AddSectionCorners(List<XYZ> points, Curve curve, XYZ across, double width, XYZ through, double depth)
        {
            foreach (XYZ p in new[] { curve.GetEndPoint(0), curve.GetEndPoint(1) })
            {
                foreach (double a in new[] { -width / 2, width / 2 })
                {
                    foreach (double t in new[] { -depth / 2, depth / 2 })
                    {
                        points.Add(p + across * a + through * t);
                    }
                }
            }
        }

        /// <summary>
        /// The smallest box on the frame's axes holding the points (X left to right, Z the
        /// normal); stretched to FullHeight each way along up when up is given.
        /// </summary>
        private static OrientedXYZBox MakeBox(List<XYZ> points, XYZ leftToRight, XYZ normal, XYZ up = null)
        {
            if (points == null || points.Count == 0)
            {
                return null;
            }
            XYZ x = leftToRight.Normalize();
            XYZ z = (normal - x * normal.DotProduct(x));
            if (z.IsZeroLength())
            {
                return null;
            }
            z = z.Normalize();
            XYZ y = z.CrossProduct(x).Normalize();

            double minX = points.Min(p => p.DotProduct(x)), maxX = points.Max(p => p.DotProduct(x));
            double minY = points.Min(p => p.DotProduct(y)), maxY = points.Max(p => p.DotProduct(y));
            double minZ = points.Min(p => p.DotProduct(z)), maxZ = points.Max(p => p.DotProduct(z));
            if (up != null)
            {
                minY -= FullHeight;
                maxY += FullHeight;
            }

            XYZ low = x * minX + y * minY + z * minZ;
            XYZ high = x * maxX + y * maxY + z * maxZ;
            return new OrientedXYZBox(low, high, low, high, normal, leftToRight, false);
        }

        #endregion
    }
}
