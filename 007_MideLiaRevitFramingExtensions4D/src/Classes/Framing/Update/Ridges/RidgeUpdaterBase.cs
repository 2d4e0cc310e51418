using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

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
    }
}
