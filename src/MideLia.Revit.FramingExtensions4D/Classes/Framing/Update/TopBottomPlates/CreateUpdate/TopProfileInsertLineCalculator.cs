/*
 * Computes the insert line for a top plate along a profile segment, and measures the top plate
 * block. GetTopInsertCurve starts from the segment curve projected on the profile plane and
 * anchors it by frame side. It then moves the line down by the applied top offset, and optionally
 * by the distance to the last connectable beam's center, before lengthening it to the segment's
 * planes. The static helpers give sizes of the top plate block to other callers.
 */
using System;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using static MideLia.Utilities.DoubleUtilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopProfileInsertLineCalculator
    {
        private FrameVectors _fv;
        private Func<string, ProfileNode> _bottomNodeSearch;
        private readonly FrameDatumPlane _profilePlane;
        private readonly TotalFrame _frame;
        private readonly double _offset;
        private readonly WallFramingManager _frameManager;
        private readonly CustomConnectionBase _customConnection;

        /// <summary>
        /// TopProfileInsertLineCalculator ctor
        /// </summary>
        public TopProfileInsertLineCalculator(WallFramingManager frameManager, double bottomOffset = 0)
        {
            // The top offset is read once here, so later changes to the frame's offset are not
            // seen by this instance.
            _frameManager = frameManager;
            _frame = frameManager.Frame;
            _customConnection = _frame.DefaultFrameInfo.TopPlateSettings.Block;
            _profilePlane = frameManager.FrameHostProfile.ProfilePlane;
            _offset = _frame.GetTopOffset(true);
            _fv = frameManager.FrameHost.Fv;
        }

        public Curve GetTopInsertCurve(ProfileSegment segment, PlateInsertLineType insertLineType = PlateInsertLineType.FirstBeamBottom)
        {
            var topToBottom = _profilePlane.BottomToTop.Negate();
            var offset = WallFramingManager.GetTopPlateAppliedOffset(segment, _offset, _frame.IsTopRotateBySlope(segment));
            // Arcs are only pushed down by the offset; side anchoring, the last-connectable shift
            // and lengthening apply to lines only.
            if (segment.ProfileCurve.GetCurve() is Arc)
            {
                return segment.ProfileCurve.GetCurvePushed(topToBottom, offset);
            }

            XYZ start;
            XYZ end;

            // A left-side segment is anchored at its start and runs Length along its direction;
            // any other side is anchored at the end and runs Length backwards. Both points are
            // projected onto the profile plane.
            if (segment.Side == MideLia.Revit.FramingExtensions4D.Frame.FrameSide.Left)
            {
                start =
                    _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint());
                end = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetStartPoint() +
                                                      segment.ProfileCurve.GetLine().GetVectorOfCurve() *
                                                      segment.Length);
            }
            else
            {
                end =
                    _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint());
                start = _profilePlane.PushPointsOnPlane(segment.ProfileCurve.GetEndPoint() +
                                                        segment.ProfileCurve.GetLine().GetVectorOfCurve().Negate() *
                                                        segment.Length);
            }

            start += topToBottom * offset;
            end += topToBottom * offset;
            // The extra drop is the distance to the last connectable beam's mid point,
            // recalculated according to the segment's top rotate-by-slope setting and divided by
            // cos(pitch). Example: 0.1 at a pitch of 60° (cos 0.5) moves the line a further 0.2
            // down.
            if (insertLineType == PlateInsertLineType.LastConnectableBeamCenter)
            {
                var toLastConnectableMidPoint = ProfileInsertLineCalculator.GetToLastConnectableMidPoint(_frame, _frameManager.FrameHost.Document, _customConnection);
                toLastConnectableMidPoint = BeamCreator.RecalculateBIfNotRotateBySlopeTopPlate(_frame.IsTopRotateBySlope(segment), _fv, segment, toLastConnectableMidPoint);

                var pitch = segment.Pitch;
                var dist = toLastConnectableMidPoint / pitch.SafeCos();
                start += topToBottom * dist;
                end += topToBottom * dist;
            }

            var line = LineUtils.NewLineBound(start, end);
            line = ProfileInsertLineCalculator.LengthenToPlanes(line, segment) as Line;
            return line;
        }

        /// <summary>
        /// Gives the top plate block's dimension measured along X and Y for the frame's current
        /// layer width; returns 0 if the measurement throws.
        /// </summary>
        public static double GetBlockHeight(TotalFrame frame, Document doc, bool takeRealSizeNotRecalculated = true)
        {
            try
            {
                var customJoinLayer = new CustomJoinDimensionAnalyzer(frame.DefaultFrameInfo.TopPlateSettings.Block, 
                    frame.GetCurrentLayerWidth(),
                    doc);

                return customJoinLayer.GetCustomDimension(XYZ.BasisX, XYZ.BasisY);
            }
            catch
            {
                
            }
            return 0;
        }

        
        /// <summary>
        /// Gives the flange of the last connectable element in the top plate block, delegated to
        /// ProfileInsertLineCalculator.
        /// </summary>
        public static double GetLastConnectableElementFlange(TotalFrame frame, Document doc, bool takeRealSizeNotRecalculated = true)
        {
            return ProfileInsertLineCalculator.GetLastConnectableElementFlange(frame,
                doc, frame.DefaultFrameInfo.TopPlateSettings.Block);
        }
    }
}
