/*
 * Builds the curve on which bottom plate beams are inserted for one profile segment, by moving the
 * segment's profile curve along the profile plane's bottom-to-top direction. The constructor
 * caches the frame, profile plane, bottom offset and frame vectors from the WallFramingManager,
 * and the insert-curve method reads them. Arcs are only pushed. Straight segments are rebuilt from
 * one end and the segment length, may be raised to the last connectable beam's center, and are
 * lengthened to planes. Two static helpers return dimensions of the bottom-plate block settings.
 */
using System;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Services;
using MideLia.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;

    public class BottomProfileInsertLineCalculator
    {
        private FrameVectors _fv;
        private readonly FrameDatumPlane _profilePlane;
        private readonly TotalFrame _frame;
        private readonly double _bottomOffset;
        private readonly WallFramingManager _frameManager;
        private Func<string, ProfileNode> _bottomNodeSearch;

        public BottomProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0)
        {
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _profilePlane = frameManager.FrameHostProfile.ProfilePlane;
            _bottomOffset = _frame.GetBottomOffset(true);
            _fv = frameManager.FrameHost.Fv;
        }

        public Curve GetBottomSegmentInsertCurve2(ProfileSegment segment, PlateInsertLineType insertLineType = PlateInsertLineType.FirstBeamBottom)
        {
            var pushV = _profilePlane.BottomToTop;

            // The offset depends on whether the bottom plate rotates with the slope of this
            // segment.
            var pushOffset = WallFramingManager.GetBottomPlateAppliedOffset(segment, _bottomOffset,
                _frame.IsBottomRotateBySlope(segment));

            // An arc is pushed as a whole and returned at once, so it gets no length rebuild, no
            // extra raise and no lengthening.
            if (segment.ProfileCurve.GetCurve() is Arc)
            {
                return segment.ProfileCurve.GetCurvePushed(pushV, pushOffset);
            }

            XYZ p1;
            XYZ p2;

            // The side decides which end stays fixed. Left segments keep the start point and run
            // forward by segment.Length, right segments keep the end point and run backward. Both
            // points are projected onto the profile plane.
            if (segment.Side == FrameSide.Left)
            {
                p1 = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                p2 = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() +
                                                     VectorUtils.GetVectorOfCurve(segment.ProfileCurve.GetLine()) *
                                                     segment.Length);
            }
            else
            {
                p2 = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
                p1 = _profilePlane.PushPointsOnPlane(
                    segment.ProfileCurve.GetEndPoint() + VectorUtils.GetVectorOfCurve(segment.ProfileCurve.GetLine())
                        .Negate() * segment.Length);
            }

            // Both points move by the same amount, so the line keeps its direction and length.
            p1 = p1 + pushV * pushOffset;
            p2 = p2 + pushV * pushOffset;

            if (insertLineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                var extraHeight = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame,
                    _frameManager.FrameHost.Document, _frame.DefaultFrameInfo.BottomPlateSettings.Block);

                extraHeight = BeamCreator.RecalculateBIfNotRotateBySlope( _frame.IsBottomRotateBySlope(segment), _fv, segment, extraHeight);

                var angle = segment.Pitch;
                // Dividing by the cosine of the pitch turns the height into a distance along
                // pushV. For example, an extraHeight of 0.1 with a pitch cosine of 0.5 gives 0.2.
                var bModified = extraHeight / angle.SafeCos();

                p1 += pushV * bModified;
                p2 += pushV * bModified;
            }

            
            var line = LineUtils.NewLineBound(p1, p2);
            // The `as Line` cast yields null if the lengthened curve is not a Line.
            line = ProfileInsertLineCalculator.LengthenToPlanes(line, segment) as Line;
            return line;
        }

        /// <summary>
        /// Reads the custom dimension of the bottom plate block, measured with the X and Y basis
        /// vectors at the current layer width. Any exception returns 0, so a failure looks the same
        /// as a zero height.
        /// </summary>
        public static double GetBlockHeight(TotalFrame frame, Document doc, bool takeRealSizeNotRecalculated = true)
        {
            try
            {
                var customDimensionGetter = new CustomJoinDimensionAnalyzer(frame.DefaultFrameInfo.BottomPlateSettings.Block,  frame.GetCurrentLayerWidth(), doc);

                return customDimensionGetter.GetCustomDimension(XYZ.BasisX, XYZ.BasisY, false);
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Passes the bottom plate block settings to the shared ProfileInsertLineCalculator lookup.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc,
            bool takeRealSizeNotRecalculated = true)
        {
          return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc,frame.DefaultFrameInfo.BottomPlateSettings.Block);
        }
    }
