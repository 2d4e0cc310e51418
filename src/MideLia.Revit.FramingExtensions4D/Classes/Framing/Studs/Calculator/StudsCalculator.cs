using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
    /// <summary>
    /// Lays out the studs of a frame between its end studs: from the left end stud the first
    /// stud lies the first gap (DGL1) away and the others follow at the stud spacing (SPLM); laid
    /// from the right end, from both ends or from the middle as the spacing type says, across the
    /// openings too (the cripples are aligned with them); where one would stand in an opening with
    /// its trimmers and kings (IsInOpening), the placement puts no stud, and a place closer to an
    /// end stud than a stud's width gets none. Each stud runs from
    /// the bottom plate profile to the top plate profile at its place; the studs laid from the
    /// left end form the left group, the others the right group.
    /// </summary>
    public class StudsCalculator : IStudsCalculator
    {
        private const double Tolerance = 1e-6;

        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;

        public StudsCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
        }

        public void GetLeftRightStudGroups(out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
            out VerticalFrameSegmentGroup rightVerticalSegmentGroup)
        {
            leftVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Left, 0);
            rightVerticalSegmentGroup = new VerticalFrameSegmentGroup(FrameSide.Right, 0);

            var fv = _frame.CommonWallFrameInfo.FrameV;
            XYZ leftToRight = fv.LeftToRight.Normalize();
            XYZ bottomToTop = fv.BottomToTop.Normalize();
            var info = _frame.CommonWallFrameInfo;
            FamilySymbol studSymbol = _frameManager.FramingSymbols?.VerticalStudSymbol?.Symbol;

            if (!GetEnds(leftToRight, out double left, out double right) || info.SPLM <= Tolerance)
            {
                return;
            }

            GetPositions(info, left, right, out List<double> fromLeft, out List<double> fromRight);
            // A place closer to an end stud than a stud's width gets no stud: it would stand on the end stud.
            double studB = _frameManager.FramingSymbols?.VerticalStudSymbol?.B ?? 0;
            fromLeft.RemoveAll(u => Math.Min(u - left, right - u) < studB - Tolerance);
            fromRight.RemoveAll(u => Math.Min(u - left, right - u) < studB - Tolerance);

            List<ProfileSegment> bottomSegments = GetSegments(_frame.BottomLeftProfileSegmentGroup?.Segments, _frame.BottomRightProfileSegmentGroup?.Segments);
            List<ProfileSegment> topSegments = GetSegments(_frame.TopLeftProfileSegmentGroup?.Segments, _frame.TopRightProfileSegmentGroup?.Segments);
            XYZ origin = GetOrigin(leftToRight, bottomToTop);

            int number = 0;
            foreach (double u in fromLeft)
            {
                VerticalFrameSegment stud = CreateStud(u, FrameSide.Left, number, origin, leftToRight, bottomToTop, bottomSegments, topSegments, studSymbol);
                if (stud != null)
                {
                    leftVerticalSegmentGroup.Segments.Add(stud);
                    number++;
                }
            }
            number = 0;
            foreach (double u in fromRight)
            {
                VerticalFrameSegment stud = CreateStud(u, FrameSide.Right, number, origin, leftToRight, bottomToTop, bottomSegments, topSegments, studSymbol);
                if (stud != null)
                {
                    rightVerticalSegmentGroup.Segments.Add(stud);
                    number++;
                }
            }
        }

        /// <summary>
        /// Positions along the frame of the studs laid from the left end and from the right end.
        /// </summary>
        private static void GetPositions(CommonFrameInfo info, double left, double right,
            out List<double> fromLeft, out List<double> fromRight)
        {
            fromLeft = new List<double>();
            fromRight = new List<double>();
            double spacing = info.SPLM;
            double firstLeft = info.DGL1 > Tolerance ? info.DGL1 : spacing;
            double firstRight = info.DGR1 > Tolerance ? info.DGR1 : spacing;
            double length = right - left;

            switch (info.StudSpacingType)
            {
                case SpacingType.End:
                    for (double u = right - firstRight; u > left + Tolerance; u -= spacing)
                    {
                        fromRight.Add(u);
                    }
                    break;
                case SpacingType.Both:
                case SpacingType.FreeBoth:
                {
                    // Both ends keep their gap; the studs between follow the spacing from the
                    // left, the last gap taking what remains. Free gaps (the places of two picked
                    // studs) have the studs go on at the spacing beyond them up to both ends.
                    double end = right - firstRight;
                    for (double u = left + firstLeft; u < end - Tolerance; u += spacing)
                    {
                        fromLeft.Add(u);
                    }
                    if (end > left + Tolerance && (!fromLeft.Any() || end - fromLeft.Last() > Tolerance))
                    {
                        fromRight.Add(end);
                    }
                    if (info.StudSpacingType != SpacingType.FreeBoth)
                    {
                        break;
                    }
                    for (double u = left + firstLeft - spacing; u > left + Tolerance; u -= spacing)
                    {
                        fromLeft.Insert(0, u);
                    }
                    for (double u = end + spacing; u < right - Tolerance; u += spacing)
                    {
                        fromRight.Add(u);
                    }
                    break;
                }
                case SpacingType.Middle:
                case SpacingType.ArrayFromMiddle:
                case SpacingType.ByMiddleAndArray:
                {
                    double middle = left + length / 2;
                    double start = info.StudSpacingType == SpacingType.Middle ? spacing / 2 : 0;
                    if (start < Tolerance)
                    {
                        fromLeft.Add(middle);
                        start = spacing;
                    }
                    for (double d = start; middle - d > left + Tolerance; d += spacing)
                    {
                        fromLeft.Insert(0, middle - d);
                        fromRight.Add(middle + d);
                    }
                    break;
                }
                default:
                    for (double u = left + firstLeft; u < right - Tolerance; u += spacing)
                    {
                        fromLeft.Add(u);
                    }
                    break;
            }
        }

        /// <summary>
        /// The centres of the end studs along the frame (the host profile's ends without them).
        /// </summary>
        private bool GetEnds(XYZ leftToRight, out double left, out double right)
        {
            var ends = (_frame.SideSegments ?? new List<EndFrameSegment>())
                .Select(x => x?.ProfileCurve?.GetCurve())
                .Where(x => x != null)
                .Select(x => x.Evaluate(0.5, true).DotProduct(leftToRight))
                .OrderBy(x => x)
                .ToList();
            if (ends.Count >= 2)
            {
                left = ends.First();
                right = ends.Last();
                return right - left > Tolerance;
            }
            var points = GetSegments(_frame.BottomLeftProfileSegmentGroup?.Segments, _frame.BottomRightProfileSegmentGroup?.Segments)
                .Concat(GetSegments(_frame.TopLeftProfileSegmentGroup?.Segments, _frame.TopRightProfileSegmentGroup?.Segments))
                .Select(x => x.ProfileCurve.GetCurve())
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .Select(x => x.DotProduct(leftToRight))
                .ToList();
            left = points.Any() ? points.Min() : 0;
            right = points.Any() ? points.Max() : 0;
            return right - left > Tolerance;
        }

        /// <summary>
        /// True when a stud at the point would stand in an opening's range.
        /// </summary>
        public bool IsInOpening(XYZ point)
        {
            XYZ leftToRight = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Normalize();
            double u = point.DotProduct(leftToRight);
            return GetOpeningRanges(leftToRight, _frameManager.FramingSymbols?.VerticalStudSymbol?.B ?? 0)
                .Any(x => u > x.Item1 + Tolerance && u < x.Item2 - Tolerance);
        }

        /// <summary>
        /// The ranges along the frame that the openings take with their trimmers and kings (and
        /// half a stud on each side, so studs do not overlap them).
        /// </summary>
        private List<Tuple<double, double>> GetOpeningRanges(XYZ leftToRight, double studB)
        {
            var ranges = new List<Tuple<double, double>>();
            foreach (FrameOpening opening in _frame.FrameOpenings ?? new List<FrameOpening>())
            {
                var model = opening?.OpeningInfo?.ProfileOfOpening;
                if (model == null)
                {
                    continue;
                }
                var curves = new List<Curve>();
                if (model.BottomCurves != null)
                {
                    curves.AddRange(model.BottomCurves.Where(x => x != null));
                }
                if (model.TopCurves != null)
                {
                    curves.AddRange(model.TopCurves.Where(x => x != null));
                }
                if (!curves.Any())
                {
                    continue;
                }
                var positions = curves.SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) }).Select(x => x.DotProduct(leftToRight)).ToList();
                // The kings stand beyond the side offsets, as wide as their blocks.
                var kings = opening.GetCustomKingManager(_frameManager.FrameHost.Document, _frame);
                ranges.Add(new Tuple<double, double>(
                    positions.Min() - opening.GetSideOffsetForKingLeft() - (kings?.GetOffsetWidth(FrameSide.Left) ?? 0) - studB / 2,
                    positions.Max() + opening.GetSideOffsetForKingRight() + (kings?.GetOffsetWidth(FrameSide.Right) ?? 0) + studB / 2));
            }
            return ranges;
        }

        private static List<ProfileSegment> GetSegments<T1, T2>(List<T1> left, List<T2> right)
            where T1 : ProfileSegment where T2 : ProfileSegment
        {
            var segments = new List<ProfileSegment>();
            if (left != null)
            {
                segments.AddRange(left);
            }
            if (right != null)
            {
                segments.AddRange(right);
            }
            return segments.Where(x => x?.ProfileCurve?.GetCurve() != null).ToList();
        }

        private XYZ GetOrigin(XYZ leftToRight, XYZ bottomToTop)
        {
            Curve any = GetSegments(_frame.BottomLeftProfileSegmentGroup?.Segments, _frame.BottomRightProfileSegmentGroup?.Segments)
                .Select(x => x.ProfileCurve.GetCurve()).FirstOrDefault();
            return any?.GetEndPoint(0) ?? XYZ.Zero;
        }

        private static VerticalFrameSegment CreateStud(double u, FrameSide side, int number, XYZ origin, XYZ leftToRight, XYZ bottomToTop,
            List<ProfileSegment> bottomSegments, List<ProfileSegment> topSegments, FamilySymbol studSymbol)
        {
            ProfileSegment bottom = FindSegmentAt(u, bottomSegments, leftToRight, bottomToTop, true, out double vBottom);
            ProfileSegment top = FindSegmentAt(u, topSegments, leftToRight, bottomToTop, false, out double vTop);
            if (bottom == null || top == null || vTop - vBottom <= Tolerance)
            {
                return null;
            }
            // The point of the frame plane at (u, v): the origin moved along both frame directions.
            double uOrigin = origin.DotProduct(leftToRight);
            double vOrigin = origin.DotProduct(bottomToTop);
            XYZ basePoint = origin + leftToRight * (u - uOrigin);
            XYZ start = basePoint + bottomToTop * (vBottom - vOrigin);
            XYZ end = basePoint + bottomToTop * (vTop - vOrigin);
            return new VerticalFrameSegment(Line.CreateBound(start, end), number, side, studSymbol)
            {
                UID = Guid.NewGuid().ToString(),
                BottomUID = bottom.UID,
                TopUID = top.UID
            };
        }

        /// <summary>
        /// The profile segment over (or under) the place along the frame, and its height there:
        /// the highest bottom segment and the lowest top segment when several span the place.
        /// </summary>
        private static ProfileSegment FindSegmentAt(double u, List<ProfileSegment> segments, XYZ leftToRight, XYZ bottomToTop,
            bool highest, out double v)
        {
            ProfileSegment found = null;
            v = highest ? double.MinValue : double.MaxValue;
            foreach (ProfileSegment segment in segments)
            {
                Curve curve = segment.ProfileCurve.GetCurve();
                IList<XYZ> points = curve is Line ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();
                for (int i = 0; i < points.Count - 1; i++)
                {
                    double u0 = points[i].DotProduct(leftToRight);
                    double u1 = points[i + 1].DotProduct(leftToRight);
                    double low = Math.Min(u0, u1);
                    double high = Math.Max(u0, u1);
                    if (u < low - Tolerance || u > high + Tolerance || high - low < Tolerance)
                    {
                        continue;
                    }
                    double t = (u - u0) / (u1 - u0);
                    double v0 = points[i].DotProduct(bottomToTop);
                    double v1 = points[i + 1].DotProduct(bottomToTop);
                    double at = v0 + t * (v1 - v0);
                    if (highest ? at > v : at < v)
                    {
                        v = at;
                        found = segment;
                    }
                }
            }
            return found;
        }
    }
}
