using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// What the ridge updaters share: the frame manager and through it the frame, its document,
    /// host, level, directions and layer width, and the boxes of the openings the ridges must keep
    /// clear of; and the geometry of the profile segments meeting at a ridge.
    /// </summary>
    public abstract class RidgeUpdaterBase
    {
        protected readonly WallFramingManager _frameManager;

        protected readonly TotalFrame _frame;

        protected readonly Document _doc;

        protected readonly FramingHost _frameHost;

        protected readonly Level _frameLevel;

        protected readonly FrameVectors _fv;

        protected readonly double _currentLayerWidth;

        protected readonly List<OrientedXYZBox> _openingBoxes;

        protected RidgeUpdaterBase(WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _frameHost = frameManager.FrameHost;
            _doc = frameManager.FrameHost.Document;
            _frameLevel = frameManager.FrameHostLevel;
            _fv = _frame.CommonWallFrameInfo.FrameV ?? frameManager.FramesVectors;
            _currentLayerWidth = frameManager.CurrentLayerWidth;
            _openingBoxes = openingBoxes ?? new List<OrientedXYZBox>();
        }

        /// <summary>
        /// Brings the current profile nodes (and the ridges placed at them) in line with the needed
        /// nodes: a node still needed (the same kind and number) keeps the members of its ridge,
        /// which the ridge stud update then moves; the ridge members of a node no longer needed are
        /// deleted. Returns the needed nodes, for the frame to take.
        /// </summary>
        protected List<T> SyncProfileNodes<T>(List<T> current, List<T> needed) where T : ProfileNode
        {
            var result = (needed ?? new List<T>()).Where(x => x != null).ToList();
            foreach (var node in (current ?? new List<T>()).Where(x => x != null))
            {
                var same = result.FirstOrDefault(x => x.GetType() == node.GetType() && x.Number == node.Number);
                if (same?.Ridge?.ProfileCurve != null && node.Ridge?.ProfileCurve?.FramingBeamsMngr != null)
                {
                    same.Ridge.ProfileCurve.FramingBeamsMngr = node.Ridge.ProfileCurve.FramingBeamsMngr;
                }
                else
                {
                    node.Ridge?.RemoveAllBeams(_doc);
                }
            }
            return result;
        }

        /// <summary>
        /// The curve of a top plate segment the ridge studs end at.
        /// </summary>
        protected Curve GetTopSegmentCurve(ProfileSegment segment)
        {
            return segment?.ProfileCurve?.GetCurve();
        }

        /// <summary>
        /// The curve of a bottom plate segment the ridge studs start at.
        /// </summary>
        protected Curve GetBottomSegmentCurve(ProfileSegment segment)
        {
            return segment?.ProfileCurve?.GetCurve();
        }

        /// <summary>
        /// The end (0 or 1) of the curve that lies at the node's ridge.
        /// </summary>
        protected int GetNeededEndPontForProfileNode(ProfileNode profileNode, Curve curve)
        {
            Curve ridgeCurve = profileNode?.Ridge?.ProfileCurve?.GetCurve();
            if (ridgeCurve == null || curve == null)
            {
                return 0;
            }
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            double toStart = ridgeCurve.Distance(start);
            double toEnd = ridgeCurve.Distance(end);
            return toEnd < toStart ? 1 : 0;
        }

        /// <summary>
        /// A ridge at a segment end that an opening cuts off is not placed.
        /// </summary>
        protected bool IsRidgeOnCutByOpeningProfileEnds(ProfileSegment segment, int neededEndPoint)
        {
            if (segment == null)
            {
                return false;
            }
            return neededEndPoint == 0 ? segment.StartIsCuttedByOpening : segment.EndIsCuttedByOpening;
        }

        /// <summary>
        /// The ridge sits at the end (segmentSide) of the first segment and the other end of the
        /// second; it is not placed when an opening cuts either of those ends.
        /// </summary>
        protected bool IsRidgeOnCutByOpeningProfileEnds(int segmentSide, ProfileSegment segment1, ProfileSegment segment2)
        {
            return IsRidgeOnCutByOpeningProfileEnds(segment1, segmentSide)
                   || IsRidgeOnCutByOpeningProfileEnds(segment2, (segmentSide + 1) % 2);
        }

        /// <summary>
        /// Of the two segments meeting at the node, the higher one (further along the up
        /// direction at its middle) and the lower one, with the frame direction that points from
        /// the node to the lower side.
        /// </summary>
        protected CornerRidgeHelper Get(ProfileSegment segment1, ProfileSegment segment2, ProfileNode profileNode, XYZ upDirection, FrameVectors fv)
        {
            Curve curve1 = segment1?.ProfileCurve?.GetCurve();
            Curve curve2 = segment2?.ProfileCurve?.GetCurve();
            if (curve1 == null || curve2 == null)
            {
                return new CornerRidgeHelper(segment1 ?? segment2, segment2 ?? segment1, fv.LeftToRight);
            }
            XYZ middle1 = curve1.Evaluate(0.5, true);
            XYZ middle2 = curve2.Evaluate(0.5, true);
            bool firstIsHigher = middle1.DotProduct(upDirection) >= middle2.DotProduct(upDirection);
            ProfileSegment higher = firstIsHigher ? segment1 : segment2;
            ProfileSegment lower = firstIsHigher ? segment2 : segment1;
            XYZ lowerMiddle = firstIsHigher ? middle2 : middle1;
            XYZ higherMiddle = firstIsHigher ? middle1 : middle2;
            XYZ toLower = (lowerMiddle - higherMiddle).DotProduct(fv.LeftToRight) >= 0 ? fv.LeftToRight : fv.LeftToRight.Negate();
            return new CornerRidgeHelper(higher, lower, toLower);
        }
    
        /// <summary>
        /// The insert line of a stud at the node's ridge: the ridge's line, ending at the profile
        /// segment (at the top for a top node, at the bottom for a bottom node) where the segment
        /// is lowest (highest) over the stud's width, so the stud stays under (over) it. The side
        /// is the segment's end at the node (or the one given).
        /// </summary>
        protected Line GetInsertCurve(Ridge ridge, ProfileNode profileNode, ProfileSegment segment, XYZ direction,
            out int segmentSide, FamilySymbol symbol, int? forcedSide = null)
        {
            Curve segmentCurve = segment?.ProfileCurve?.GetCurve();
            segmentSide = forcedSide ?? GetNeededEndPontForProfileNode(profileNode, segmentCurve);
            Line ridgeLine = GetRidgeLine(ridge);
            if (ridgeLine == null || segmentCurve == null)
            {
                return ridgeLine;
            }
            double halfWidth = symbol == null ? 0 : FramingBeamUtils.GetB(symbol) / 2;
            return profileNode is BottomProfileNode
                ? ClipEnd(ridgeLine, segmentCurve, false, halfWidth)
                : ClipEnd(ridgeLine, segmentCurve, true, halfWidth);
        }

        /// <summary>
        /// After the stud line was moved aside, its top ends again at the top segment and its
        /// bottom where the ridge starts.
        /// </summary>
        protected Line FixTopRidgeCurveWhenPushedToSide(Line line, Curve topSegmentCurve, Ridge ridge)
        {
            if (line == null)
            {
                return null;
            }
            Line ridgeLine = GetRidgeLine(ridge);
            Line result = line;
            if (ridgeLine != null)
            {
                result = SetEndHeight(result, false, Height(ridgeLine.GetEndPoint(0)));
            }
            return topSegmentCurve == null ? result : ClipEnd(result, topSegmentCurve, true, 0);
        }

        /// <summary>
        /// After the stud line was moved aside, its bottom ends again at the bottom segment and
        /// its top where the ridge ends.
        /// </summary>
        protected Line FixBottomRidgeCurveWhenPushedToSide(Line line, Curve bottomSegmentCurve, Ridge ridge)
        {
            if (line == null)
            {
                return null;
            }
            Line ridgeLine = GetRidgeLine(ridge);
            Line result = line;
            if (ridgeLine != null)
            {
                result = SetEndHeight(result, true, Height(ridgeLine.GetEndPoint(1)));
            }
            return bottomSegmentCurve == null ? result : ClipEnd(result, bottomSegmentCurve, false, 0);
        }

        /// <summary>
        /// Turns the ridge stud to face out of the frame: away from the frame's middle, along the
        /// frame. False when the stud stands at the middle (no outside to face).
        /// </summary>
        protected bool RotateRidge(ProfileNode profileNode, FamilyInstance beam)
        {
            Line ridgeLine = GetRidgeLine(profileNode?.Ridge);
            if (beam == null || ridgeLine == null)
            {
                return false;
            }
            var ends = (_frame.SideSegments ?? new List<EndFrameSegment>())
                .Select(x => x?.ProfileCurve?.GetCurve())
                .Where(x => x != null)
                .Select(x => Across(x.Evaluate(0.5, true)))
                .ToList();
            if (ends.Count < 2)
            {
                return false;
            }
            double middle = (ends.Min() + ends.Max()) / 2;
            double place = Across(ridgeLine.GetEndPoint(0));
            if (Math.Abs(place - middle) < 1e-6)
            {
                return false;
            }
            XYZ outside = place > middle ? _fv.LeftToRight : _fv.LeftToRight.Negate();
            CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam, outside, false, null);
            return true;
        }

        /// <summary>
        /// The ridge's line running up the frame.
        /// </summary>
        private Line GetRidgeLine(Ridge ridge)
        {
            if (!(ridge?.ProfileCurve?.GetCurve() is Curve curve))
            {
                return null;
            }
            XYZ a = curve.GetEndPoint(0);
            XYZ b = curve.GetEndPoint(1);
            if (a.DistanceTo(b) < 1e-9)
            {
                return null;
            }
            return Height(a) <= Height(b) ? Line.CreateBound(a, b) : Line.CreateBound(b, a);
        }

        private double Height(XYZ point)
        {
            return point.DotProduct(_fv.BottomToTop.Normalize());
        }

        private double Across(XYZ point)
        {
            return point.DotProduct(_fv.LeftToRight.Normalize());
        }

        /// <summary>
        /// Moves the line's top (or bottom) end to the segment curve's height at the line's place,
        /// taking over the width the lowest (or highest) height of the curve.
        /// </summary>
        private Line ClipEnd(Line line, Curve segmentCurve, bool top, double halfWidth)
        {
            double u = Across(line.GetEndPoint(0));
            var heights = new[] { u - halfWidth, u, u + halfWidth }
                .Select(x => HeightOnCurveAt(segmentCurve, x))
                .Where(x => x.HasValue)
                .Select(x => x.Value)
                .ToList();
            if (!heights.Any())
            {
                return line;
            }
            return SetEndHeight(line, top, top ? heights.Min() : heights.Max());
        }

        private Line SetEndHeight(Line line, bool top, double height)
        {
            XYZ up = _fv.BottomToTop.Normalize();
            XYZ bottomPoint = line.GetEndPoint(0);
            XYZ topPoint = line.GetEndPoint(1);
            if (top)
            {
                topPoint = topPoint + up * (height - Height(topPoint));
            }
            else
            {
                bottomPoint = bottomPoint + up * (height - Height(bottomPoint));
            }
            return bottomPoint.DistanceTo(topPoint) > 1e-9 && Height(topPoint) > Height(bottomPoint)
                ? Line.CreateBound(bottomPoint, topPoint)
                : line;
        }

        /// <summary>
        /// The height of the curve at the place along the frame (null when it does not reach it).
        /// </summary>
        private double? HeightOnCurveAt(Curve curve, double u)
        {
            IList<XYZ> points = curve is Line ? new List<XYZ> { curve.GetEndPoint(0), curve.GetEndPoint(1) } : curve.Tessellate();
            for (int i = 0; i < points.Count - 1; i++)
            {
                double u0 = Across(points[i]);
                double u1 = Across(points[i + 1]);
                if (Math.Abs(u1 - u0) < 1e-9 || u < Math.Min(u0, u1) - 1e-6 || u > Math.Max(u0, u1) + 1e-6)
                {
                    continue;
                }
                double t = (u - u0) / (u1 - u0);
                return Height(points[i]) + t * (Height(points[i + 1]) - Height(points[i]));
            }
            return null;
        }
    
        /// <summary>
        /// The part of a member line on one side of the level (along the frame's bottom-to-top
        /// direction) of the point: above it with <paramref name="keepHigherEnd"/>, else below it.
        /// Null when nothing of the line is left on that side; the line itself when it runs across
        /// the frame.
        /// </summary>
        protected Line CutAtLevel(Line line, XYZ point, bool keepHigherEnd)
        {
            if (line == null || point == null)
            {
                return line;
            }
            XYZ up = _fv.BottomToTop;
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            double along = line.Direction.DotProduct(up);
            if (Math.Abs(along) < 1e-6)
            {
                return line;
            }
            XYZ kept = (end - start).DotProduct(up) > 0 == keepHigherEnd ? end : start;
            XYZ cut = start + line.Direction * ((point - start).DotProduct(up) / along);
            double keptOverCut = (kept - cut).DotProduct(up);
            if (keepHigherEnd ? keptOverCut < 1e-6 : keptOverCut > -1e-6)
            {
                return null;
            }
            return keepHigherEnd ? Line.CreateBound(cut, kept) : Line.CreateBound(kept, cut);
        }
    }
}
