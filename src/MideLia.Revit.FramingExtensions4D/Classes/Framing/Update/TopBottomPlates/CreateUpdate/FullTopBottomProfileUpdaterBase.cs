using System;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// What the top and bottom plate updaters share: which profile segments get plates, the ends
    /// of a plate run to the segment's end planes, and the pieces of a plate split along its run.
    /// </summary>
    public static class FullTopBottomProfileUpdaterBase
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Split plate pieces take their lengthening at frame ends from the frame end settings
        /// whatever the segments they join.
        /// </summary>
        public static bool IsNewWayOfDetectingLengthenParametersForSplitted { get; set; } = true;

        /// <summary>
        /// A segment gets plates when it has a curve of some length; with corner ridges a segment
        /// running up the frame gets none (the ridge stands there instead).
        /// </summary>
        public static bool TopProfileIsValid(ProfileSegment segment, XYZ bottomToTop, bool isCornerRidges)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null || curve.Length < Tolerance)
            {
                return false;
            }
            if (isCornerRidges && bottomToTop != null)
            {
                XYZ direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
                if (Math.Abs(Math.Abs(direction.DotProduct(bottomToTop.Normalize())) - 1) < Tolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the settings keep plates off the segment: only sloped segments are allowed
        /// and it lies along the frame, or only horizontal ones and it does not. With both or
        /// neither setting every segment is allowed.
        /// </summary>
        public static bool IsPlateDisallowedBecauseOfAllowOnSlopedOrHorizontalFrameSettings(ProfileSegment segment,
            FrameVectorBase fv, bool allowOnlyOnSloped, bool allowOnlyOnHorizontal)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            if (curve == null || fv?.LeftToRight == null || allowOnlyOnSloped == allowOnlyOnHorizontal)
            {
                return false;
            }
            XYZ direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            bool alongFrame = Math.Abs(Math.Abs(direction.DotProduct(fv.LeftToRight.Normalize())) - 1) < Tolerance;
            return alongFrame ? allowOnlyOnSloped : allowOnlyOnHorizontal;
        }

        /// <summary>
        /// True for a plate running up the frame that is shorter than the frame's top plates are
        /// high (it could not hold them).
        /// </summary>
        public static bool IfVerticalAndLengthIsLessThenMinAllowed(TotalFrame frame, Curve insertCurve)
        {
            XYZ bottomToTop = frame?.CommonWallFrameInfo?.FrameV?.BottomToTop;
            if (insertCurve == null || bottomToTop == null)
            {
                return false;
            }
            XYZ direction = (insertCurve.GetEndPoint(1) - insertCurve.GetEndPoint(0)).Normalize();
            bool vertical = Math.Abs(Math.Abs(direction.DotProduct(bottomToTop.Normalize())) - 1) < Tolerance;
            return vertical && insertCurve.Length < PlateFrameExtensionUtils.GetTop_Plate_h(frame) - Tolerance;
        }

        /// <summary>
        /// Runs the plate curve's ends (the left one first along the frame) to the planes the
        /// segment's ends are lengthened to, when the segment has them; the curve is changed in
        /// place. Ends asked to be kept stay.
        /// </summary>
        public static void AddWallSideOffsetsIfNeeded(ProfileSegment segment, Curve curve, XYZ leftToRight, bool keepLeftEnd, bool keepRightEnd)
        {
            if (segment == null || !(curve is Line line) || leftToRight == null)
            {
                return;
            }
            XYZ start = line.GetEndPoint(0);
            XYZ end = line.GetEndPoint(1);
            bool startIsLeft = (end - start).DotProduct(leftToRight) >= 0;
            EndLengthen startLengthen = startIsLeft ? segment.LeftLengthen : segment.RightLengthen;
            EndLengthen endLengthen = startIsLeft ? segment.RightLengthen : segment.LeftLengthen;
            bool keepStart = startIsLeft ? keepLeftEnd : keepRightEnd;
            bool keepEnd = startIsLeft ? keepRightEnd : keepLeftEnd;

            XYZ newStart = keepStart ? start : IntersectWithPlane(start, end, startLengthen?.Plane) ?? start;
            XYZ newEnd = keepEnd ? end : IntersectWithPlane(start, end, endLengthen?.Plane) ?? end;
            if (newStart.IsAlmostEqualTo(start) && newEnd.IsAlmostEqualTo(end) || newStart.DistanceTo(newEnd) < Tolerance)
            {
                return;
            }
            Curve unbound = line.Clone();
            unbound.MakeUnbound();
            double p0 = unbound.Project(newStart).Parameter;
            double p1 = unbound.Project(newEnd).Parameter;
            if (p1 - p0 > Tolerance)
            {
                line.MakeBound(p0, p1);
            }
        }

        private static XYZ IntersectWithPlane(XYZ start, XYZ end, Plane plane)
        {
            if (plane == null)
            {
                return null;
            }
            XYZ direction = end - start;
            double along = plane.Normal.DotProduct(direction);
            if (Math.Abs(along) < Tolerance)
            {
                return null;
            }
            double t = plane.Normal.DotProduct(plane.Origin - start) / along;
            return start + direction * t;
        }

        /// <summary>
        /// Whether a piece of a split plate is locked in place by the user; with the piece's
        /// segment, the segment's build-in-place setting is written on it. The out flag tells
        /// whether the piece already has its build-in-place set.
        /// </summary>
        public static bool InitSplitBeamGetIsLockedPosition(FramingBeam splitBeam, FamilyInstance beam, ProfileSegment splitSegment,
            bool applySegmentSettings, out bool buildInPlaceParameterAlreadyIsSet)
        {
            buildInPlaceParameterAlreadyIsSet = beam != null && beam.GetParameterValueAsBooleanNotNullable(BeamCreator.BUILD_IN_PLACE);
            if (beam == null)
            {
                return false;
            }
            if (applySegmentSettings && splitSegment != null && splitSegment.GetSetting(BeamCreator.BUILD_IN_PLACE, out bool buildInPlace))
            {
                beam.SetBuildInPlace(buildInPlace);
                buildInPlaceParameterAlreadyIsSet = true;
            }
            return BeamCreator.IsBeamLocked(beam);
        }

        /// <summary>
        /// The segment a piece of a split plate is updated with: the plate's segment along the
        /// piece's curve with the piece's slope; where the piece was split it meets nothing (no
        /// flange, no lengthening, square cut).
        /// </summary>
        public static ProfileSegment GetSplitSegmentParameters(Curve unSplitInsertCurve, Curve insertCurve, FramingBeam splitBeam,
            ProfileSegment unSplitSegment, double slope, ProfileSegment uncutSegment = null)
        {
            ProfileSegment source = uncutSegment ?? unSplitSegment;
            ProfileSegment result = ObjectCopier.CloneXML(source);
            if (result.ProfileCurve == null)
            {
                result.ProfileCurve = new ProfileCurve(insertCurve, null);
            }
            else
            {
                result.ProfileCurve.SetCurve(insertCurve);
            }
            result.Length = insertCurve.Length;
            result.Pitch = slope;
            if (splitBeam != null && splitBeam.HasStartSplitInfo())
            {
                result.StartFlange = 0;
                result.LeftLengthen = null;
                result.StartIsCuttedFlange = false;
            }
            if (splitBeam != null && splitBeam.HasEndSplitInfo())
            {
                result.EndFlange = 0;
                result.RightLengthen = null;
            }
            return result;
        }

        /// <summary>
        /// A piece ending at a gap in the layer (a T join with a gap) is cut square there and
        /// not lengthened into the gap.
        /// </summary>
        public static void ApplyGapInLayerSettings(FamilyInstance beam, FramingBeam splitBeam)
        {
            if (beam == null || splitBeam == null)
            {
                return;
            }
            if (splitBeam.GetStartGapInLayerSplitInfo() != null)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_START, 0.0);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, 0.0);
            }
            if (splitBeam.GetEndGapInLayerSplitInfo() != null)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_END, 0.0);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, 0.0);
            }
        }

        /// <summary>
        /// A piece's split ends are cut square across the plate's slope and not lengthened.
        /// </summary>
        public static void SetSplitParameters(FamilyInstance beam, double slope, bool hasStartSplitInfo, bool hasEndSplitInfo)
        {
            if (beam == null)
            {
                return;
            }
            if (hasStartSplitInfo)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, 0.0);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_START, 0.0);
            }
            if (hasEndSplitInfo)
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, 0.0);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_END, 0.0);
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, slope);
        }
    }
}
